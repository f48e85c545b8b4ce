using Galratix.Adapter.Grpc.Daas.Protos.Auth.V1;
using Galratix.Telvoto.Authenticator.DTOs;
using Google.Protobuf.WellKnownTypes;
using Xunit;

namespace Galratix.Telvoto.Authenticator.Tests;

public class AuthMappingProfileTests
{
	[Fact]
	public void Map_ReplyToAuthorization_CarriesMembers()
	{
		var cSoftwareId = Guid.NewGuid();
		var cExpiresAt = DateTime.UtcNow.AddDays(2);
		var cWhen = DateTime.UtcNow.AddMinutes(-1);
		var cReply = new GrpcSerialCodeAuthenticationResponse
		{
			DtoCustomer = new GrpcCustomerInfo { Id = cSoftwareId.ToString(), BusinessName = "Acme" },
			DtoUser = new GrpcUserInfo { Id = Guid.NewGuid().ToString(), Username = "alice@example.com", Pin = "1234" },
			When = Timestamp.FromDateTime(cWhen)
		};
		cReply.DtoSoftwareCredentials.Add(new GrpcSoftwareCredentialInfo
		{
			SoftwareId = cSoftwareId.ToString(),
			CredentialId = Guid.NewGuid().ToString(),
			ExpiresAt = Timestamp.FromDateTime(cExpiresAt),
			DtoEndpointInfo = new GrpcEndpointInfo { DownloadUrlX64 = "https://x64", DownloadUrlX86 = "https://x86" }
		});

		var cAuthorization = Mapper.Instance.Map<DTOAuthorization>(Mapper.Instance.Map<DTOAuthenticationResponse>(cReply));

		Assert.Equal(cSoftwareId, cAuthorization.DtoCustomer.Id);
		Assert.Equal("Acme", cAuthorization.DtoCustomer.BusinessName);
		Assert.Equal("1234", cAuthorization.DtoUser.PIN);
		Assert.Equal("https://x64", cAuthorization.DtoSoftwareCredentials[0].DtoEndpointInfo.DownloadUrl_x64);
		Assert.Equal("https://x86", cAuthorization.DtoSoftwareCredentials[0].DtoEndpointInfo.DownloadUrl_x86);
		Assert.Equal(cExpiresAt, cAuthorization.GetCredentialExpiration(cSoftwareId));
		Assert.Equal(cWhen, cAuthorization.When);
	}
}
