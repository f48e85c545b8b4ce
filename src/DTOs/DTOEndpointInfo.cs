/*
 * Carries a set of endpoint addresses as a serializable data contract. Every property is a URL
 * string set up the same way for DataContract serialization, Newtonsoft JSON and data-annotation
 * typing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Galratix.Telvoto.Authenticator.DTOs;

[Serializable]
[DataContract]
public class DTOEndpointInfo
{
    /// <summary>
    /// DefaultValue("") together with DefaultValueHandling.Ignore makes Newtonsoft.Json omit the
    /// property when it holds an empty string, not only when it is null. The attribute does not
    /// initialise the property, so an unset value stays null.
    /// </summary>
    [DataMember]
    [DataType(DataType.Url)]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue("")]
    public string ApiDocumentationUrl { get; set; }
    [DataMember]
    [DataType(DataType.Url)]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue("")]
    public string ApiUrl { get; set; }
    [DataMember]
    [DataType(DataType.Url)]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue("")]
    public string GrpcUrl { get; set; }
    [DataMember]
    [DataType(DataType.Url)]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue("")]
    public string UiUrl { get; set; }
    [DataMember]
    [DataType(DataType.Url)]
    [JsonProperty(NullValueHandling =NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue("")]
    public string ProductUrl { get; set; }
    /// <summary>
    /// The x86 and x64 download links are separate properties, so either one can be left out of
    /// JSON on its own when it is empty.
    /// </summary>
    [DataMember]
    [DataType(DataType.Url)]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue("")]
    public string DownloadUrl_x86 { get; set; }
    [DataMember]
    [DataType(DataType.Url)]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue("")]
    public string DownloadUrl_x64 { get; set; }
}
