  /*
   * Authorization record with the same data as an authentication response, plus checks for expiry
   * of the whole record (five minutes after When) and of each software credential; static
   * overloads apply the same tests to any given date.
   */
  using System.Runtime.Serialization;
  using Galratix.Common.Library.Helpers;
  using Newtonsoft.Json;

  namespace Galratix.Telvoto.Authenticator.DTOs;

  [DataContract, Serializable]
  public class DTOAuthorization
  {
  	[DataMember]
  	public DTOCustomerInfo DtoCustomer { get; set; }

  	[DataMember, JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
  	public DTOUserInfo DtoUser { get; set; }

  	public DateTime ExpiresAt => When.AddMinutes(5);

  	[DataMember, JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
  	public IList<DTOSoftwareCredentialInfo> DtoSoftwareCredentials { get; set; } = new List<DTOSoftwareCredentialInfo>();

  	[DataMember]
  	public DateTime When { get; set; } = DateTime.UtcNow;

  	public bool HasExpired()
  	{
  		return DateTime.UtcNow > ExpiresAt;
  	}

  	public static bool HasExpired(DateTime aExpirationDate)
  	{
  		return DateTime.UtcNow > aExpirationDate;
  	}

  	/// <summary>
  	/// Compares calendar dates against UTC today, as ExpiresAt derives from UTC.
  	/// </summary>
  	public int DaysToExpire()
  	{
  		// Example: ExpiresAt at 00:03 tomorrow with now at 23:59 gives 1, though only four minutes
  		// remain.
  		return (ExpiresAt.Date - DateTime.UtcNow.Date).Days;
  	}

  	public static int DaysToExpire(DateTime aExpirationDate)
  	{
  		return (aExpirationDate.Date - DateTime.UtcNow.Date).Days;
  	}

  	public DateTime? GetCredentialExpiration(Guid aSoftwareId)
  	{
  		// Reverse makes the last credential with a matching SoftwareId win when several share it.
  		var cCredential = DtoSoftwareCredentials.Reverse().FirstOrDefault(c => c.SoftwareId.Equals(aSoftwareId));

  		return cCredential.IsNull() ? null : cCredential.ExpiresAt;
  	}

  	public bool HasCredentialExpired(Guid aSoftwareId)
  	{
  		var cCredentialExpirationDate = GetCredentialExpiration(aSoftwareId);

  		// A software id with no credential counts as not expired.
  		return cCredentialExpirationDate.IsNotNull() && DateTime.UtcNow > cCredentialExpirationDate.Value;
  	}
  }
