// Stand-in for the vendor's licence server (the gRPC authentication service). It always refuses:
// no user, serial code, credential hash or reCAPTCHA is ever accepted, and no serial code is valid.
// Plaintext HTTP/2 on the address that --urls gives.
using Galratix.Adapter.Grpc.Daas.Protos.Auth.V1;
using Grpc.Core;
using Microsoft.AspNetCore.Server.Kestrel.Core;

var cBuilder = WebApplication.CreateBuilder(args);
cBuilder.WebHost.ConfigureKestrel(a => a.ConfigureEndpointDefaults(c => c.Protocols = HttpProtocols.Http2));
cBuilder.Services.AddGrpc();

var cApp = cBuilder.Build();
cApp.MapGrpcService<RefusingAuthCredential>();
cApp.Run();

class RefusingAuthCredential : AuthCredential.AuthCredentialBase
{
	private static RpcException Refuse(string aCredential) =>
		new(new Status(StatusCode.PermissionDenied, $"The {aCredential} is refused."));

	public override Task<GrpcPasswordAuthenticationResponse> PasswordAuthentication(GrpcPasswordAuthenticationRequest a, ServerCallContext aContext) =>
		throw Refuse("password");

	public override Task<GrpcSerialCodeAuthenticationResponse> SerialCodeAuthentication(GrpcSerialCodeAuthenticationRequest a, ServerCallContext aContext) =>
		throw Refuse("serial code");

	public override Task<GrpcCredentialHashAuthenticationResponse> CredentialHashAuthentication(GrpcCredentialHashAuthenticationRequest a, ServerCallContext aContext) =>
		throw Refuse("credential hash");

	public override Task<GrpcReCaptchaAuthenticationResponse> ReCaptchaAuthentication(GrpcReCaptchaAuthenticationRequest a, ServerCallContext aContext) =>
		throw Refuse("reCAPTCHA");

	public override Task<GrpcValidateSerialCodeResponse> ValidateSerialCode(GrpcValidateSerialCodeRequest a, ServerCallContext aContext) =>
		Task.FromResult(new GrpcValidateSerialCodeResponse { Value = false });
}
