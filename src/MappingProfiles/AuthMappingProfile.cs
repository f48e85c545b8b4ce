  /*
   * AutoMapper profile turning gRPC auth responses and their nested records into this library's
   * DTOs, and an authentication response into an authorization. Every map except the two scalar
   * conversions copies a member only when its source value is non-null, so values set by the
   * destination's initializers survive gaps in the source.
   */
  using AutoMapper;
  using Galratix.Adapter.Grpc.Daas;
  using Galratix.Adapter.Grpc.Daas.Protos.Auth.V1;
  using Galratix.Common.GlobalDomain.DTOs;
  using Galratix.Common.GlobalDomain.DTOs.Images;
  using Galratix.Telvoto.Authenticator.DTOs;
  using Google.Protobuf.WellKnownTypes;

  namespace Galratix.Telvoto.Authenticator.MappingProfiles;

  internal class AuthMappingProfile : Profile
  {
  	public AuthMappingProfile()
  	{
  		// Nested protobuf timestamps become DateTime values through Timestamp.ToDateTime, which
  		// yields UTC.
  		CreateMap<Timestamp, DateTime>()
  			.ConstructUsing(x => x.ToDateTime());

  		// Lets Guid members fill string members.
  		CreateMap<Guid, string>()
  			.ConstructUsing(x => x.ToString());

  		CreateMap<GrpcValidateSerialCodeResponse, DTOBoolResponse>()
  			.ForAllMembers(opts =>
  				opts.Condition((src, dest, srcMember) => srcMember != null));

  		// A missing source member leaves the destination value alone, for example the empty
  		// credential list or the construction-time When.
  		CreateMap<GrpcSerialCodeAuthenticationResponse, DTOAuthenticationResponse>()
  			.ForAllMembers(opts =>
  				opts.Condition((src, dest, srcMember) => srcMember != null));

  		CreateMap<GrpcImageDataRead, DTOImageDataRead>()
  			.ForAllMembers(opts =>
  				opts.Condition((src, dest, srcMember) => srcMember != null));

  		// The underscore-named x64 and x86 download links are wired by hand; other members match
  		// by name.
  		CreateMap<GrpcEndpointInfo, DTOEndpointInfo>()
  			.ForMember(x => x.DownloadUrl_x64, opt => opt.MapFrom(x => x.DownloadUrlX64))
  			.ForMember(x => x.DownloadUrl_x86, opt => opt.MapFrom(x => x.DownloadUrlX86))
  			.ForAllMembers(opts =>
  				opts.Condition((src, dest, srcMember) => srcMember != null));

  		CreateMap<GrpcCustomerInfo, DTOCustomerInfo>()
  			.ForAllMembers(opts =>
  				opts.Condition((src, dest, srcMember) => srcMember != null));

  		CreateMap<GrpcUserInfo, DTOUserInfo>()
  			.ForMember(x => x.PIN, opt => opt.MapFrom(x => x.Pin))
  			.ForAllMembers(opts =>
  				opts.Condition((src, dest, srcMember) => srcMember != null));

  		CreateMap<GrpcSoftwareCredentialInfo, DTOSoftwareCredentialInfo>()
  			.ForAllMembers(opts =>
  				opts.Condition((src, dest, srcMember) => srcMember != null));

  		// ReCaptcha and credential-hash responses each map to both DTOAuthorization and
  		// DTOAuthenticationResponse.
  		CreateMap<GrpcReCaptchaAuthenticationResponse, DTOAuthorization>()
  			.ForAllMembers(opts =>
  				opts.Condition((src, dest, srcMember) => srcMember != null));

  		CreateMap<GrpcReCaptchaAuthenticationResponse, DTOAuthenticationResponse>()
  			.ForAllMembers(opts =>
  				opts.Condition((src, dest, srcMember) => srcMember != null));

  		CreateMap<GrpcCredentialHashAuthenticationResponse, DTOAuthorization>()
  			.ForAllMembers(opts =>
  				opts.Condition((src, dest, srcMember) => srcMember != null));

  		CreateMap<GrpcCredentialHashAuthenticationResponse, DTOAuthenticationResponse>()
  			.ForAllMembers(opts =>
  				opts.Condition((src, dest, srcMember) => srcMember != null));

  		// ExpiresAt is read-only and not copied; it follows the copied When, so the authorization
  		// expires five minutes after the response's timestamp.
  		CreateMap<DTOAuthenticationResponse, DTOAuthorization>()
  			.ForAllMembers(opts =>
  				opts.Condition((src, dest, srcMember) => srcMember != null));

  		CreateMap<GrpcPasswordAuthenticationResponse, DTOAuthenticationResponse>()
  			.ForAllMembers(opts =>
  				opts.Condition((src, dest, srcMember) => srcMember != null));
  	}
  }
