  /*
   * Authentication result carrying customer, optional user and software credentials, stamped with
   * a UTC time from which a five-minute expiry follows.
   */
  using System.Runtime.Serialization;
  using Newtonsoft.Json;

  namespace Galratix.Telvoto.Authenticator.DTOs;

  [DataContract]
  public class DTOAuthenticationResponse
  {
  	[DataMember]
  	public DTOCustomerInfo DtoCustomer { get; set; }

  	[DataMember, JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
  	public DTOUserInfo DtoUser { get; set; }

  	/// <summary>
  	/// Computed and without DataMember, so it isn't serialized; it moves whenever When changes.
  	/// </summary>
  	public DateTime ExpiresAt => When.AddMinutes(5);

  	[DataMember, JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
  	public IList<DTOSoftwareCredentialInfo> DtoSoftwareCredentials { get; set; } = new List<DTOSoftwareCredentialInfo>();

  	[DataMember]
  	public DateTime When { get; set; } = DateTime.UtcNow;
  }
