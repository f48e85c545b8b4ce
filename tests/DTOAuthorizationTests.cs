using Galratix.Telvoto.Authenticator.DTOs;
using Xunit;

namespace Galratix.Telvoto.Authenticator.Tests;

public class DTOAuthorizationTests
{
	[Fact]
	public void HasExpired_AfterFiveMinutes()
	{
		Assert.False(new DTOAuthorization().HasExpired());
		Assert.True(new DTOAuthorization { When = DateTime.UtcNow.AddMinutes(-6) }.HasExpired());
		Assert.Equal(3, DTOAuthorization.DaysToExpire(DateTime.UtcNow.Date.AddDays(3)));
	}

	[Fact]
	public void CredentialExpiration_LastEntryWins_UnknownIsNullAndNotExpired()
	{
		var cSoftwareId = Guid.NewGuid();
		var cAuthorization = new DTOAuthorization();
		cAuthorization.DtoSoftwareCredentials.Add(new DTOSoftwareCredentialInfo { SoftwareId = cSoftwareId, ExpiresAt = DateTime.UtcNow.AddDays(1) });
		cAuthorization.DtoSoftwareCredentials.Add(new DTOSoftwareCredentialInfo { SoftwareId = cSoftwareId, ExpiresAt = DateTime.UtcNow.AddDays(-1) });

		Assert.Equal(cAuthorization.DtoSoftwareCredentials[1].ExpiresAt, cAuthorization.GetCredentialExpiration(cSoftwareId));
		Assert.True(cAuthorization.HasCredentialExpired(cSoftwareId));
		Assert.Null(cAuthorization.GetCredentialExpiration(Guid.NewGuid()));
		Assert.False(cAuthorization.HasCredentialExpired(Guid.NewGuid()));
	}

	[Fact]
	public void GetAssemblyName_GivesNameAndVersion()
	{
		var cAssembly = typeof(DTOAuthorization).Assembly;

		Assert.Equal($"{cAssembly.GetName().Name} | {cAssembly.GetName().Version}", new DTOAuthorizeParam("x", cAssembly).GetAssemblyName());
	}
}
