/*
 * Holds identity details of a user as a serializable data contract.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Galratix.Telvoto.Authenticator.DTOs;

[Serializable]
[DataContract]
public class DTOUserInfo
{
    [DataMember]
    public Guid Id { get; set; }
    /// <summary>
    /// EmailAddress only takes effect where data-annotation validation runs, and it accepts null.
    /// </summary>
    [DataMember]
    [EmailAddress]
    public string Username { get; set; }
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public string DocumentNumber { get; set; }
    [DataMember]
    public string PIN { get; set; }
    /// <summary>
    /// Left out of JSON when null.
    /// </summary>
    [DataMember]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Galratix.Common.Library.Enumerators.Enums.PrivilegeType? PrivilegeType { get; set; }
}
