  /*
   * Serializable customer record that can nest its parent customer.
   */
  using System.Runtime.Serialization;
  using Newtonsoft.Json;

  namespace Galratix.Telvoto.Authenticator.DTOs;

  [DataContract, Serializable]
  public class DTOCustomerInfo
  {
  	[DataMember]
  	public Guid Id { get; set; }

  	[DataMember]
  	public string BusinessName { get; set; }

  	[DataMember]
  	public string BrandName { get; set; }

  	[DataMember]
  	public string DocumentNumber { get; set; }

  	/// <summary>
  	/// Recursive link, left out of JSON when null, so a top-level customer ends the chain.
  	/// </summary>
  	[DataMember, JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
  	public DTOCustomerInfo DtoParentCustomer { get; set; }
  }
