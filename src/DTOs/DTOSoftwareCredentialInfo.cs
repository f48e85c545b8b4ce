/*
 * Describes a credential tied to a software identifier as a serializable data contract, nesting
 * endpoint addresses and a logo image.
 */
using System;
using System.Runtime.Serialization;
using Galratix.Common.GlobalDomain.DTOs.Images;
using Newtonsoft.Json;

namespace Galratix.Telvoto.Authenticator.DTOs;

[Serializable]
[DataContract]
public class DTOSoftwareCredentialInfo
{
    [DataMember]
    public virtual Guid SoftwareId { get; set; }

    [DataMember]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Galratix.Common.Library.Enumerators.Enums.PrivilegeType? PrivilegeType { get; set; }

    [DataMember]
    public string Title { get; set; }

    [DataMember]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DTOImageDataRead Logotype { get; set; }

    [DataMember]
    public bool IsProduction { get; set; }

    /// <summary>
    /// Omitted from JSON when null, in which case no endpoint addresses are sent at all.
    /// </summary>
    [DataMember]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DTOEndpointInfo DtoEndpointInfo {get;set;}

    /// <summary>
    /// Guid and DateTime members are non-nullable, so they are always written to JSON. Unset values
    /// appear as Guid.Empty and DateTime.MinValue.
    /// </summary>
    [DataMember]
    public Guid CredentialId { get; set; }

    [DataMember]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Configuration { get; set; }

    [DataMember]
    public DateTime ExpiresAt { get; set; }
}
