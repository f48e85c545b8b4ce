/*
 * Authenticates a calling application against a remote gRPC authorization service and keeps the
 * latest result. The authenticate, authorize, log-in and validate methods first build a fresh
 * channel and client through InstanceConnection, then send one request with the metadata from
 * GetMetadata. The authenticate, authorize and log-in methods map the reply through the shared
 * Mapper into an authorization object and store it with the authorized flag. Most of them also
 * encrypt a description of the calling assembly into _EncryptedAssembly before the call.
 * GetAuthorization returns the stored result only while it has not expired, and Dispose clears the
 * state and releases the channel.
 */
using Galratix.Adapter.Grpc.Daas.Protos.Auth.V1;
using Galratix.Common.Library.Helpers;
using Galratix.Telvoto.Authenticator.DTOs;
using Galratix.Telvoto.Authenticator.Grpc.Interceptors;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Grpc.Net.Client;
using Galratix.Common.Library;
using Galratix.Common.GlobalDomain.DTOs;
using Galratix.Telvoto.Authenticator.Exceptions;
using System;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
#region Global Domain  
using Authorization = Galratix.Telvoto.Authenticator.DTOs.DTOAuthorization;
#endregion Global Domain
namespace Galratix.Telvoto.Authenticator
{
    ///Classe Authorizer, responsavel pela autenticação do usuário, nos aplicativos.
    public sealed class Authorizer : IDisposable
    {
        /// <summary>
        /// Default service address; ConfigureChannel uses it only when the AUTH_GRPC_URL
        /// environment variable is unset.
        /// </summary>
        private const string _GrpcChannelUrl = "https://grpc-auth.service.example";

        private const string _CertName = "grpc.service.example.pfx";
        private const string _CertKey = "<CERT_KEY>";
        /// <summary>
        /// Sent with every call under the "EMB-314" metadata key by GetMetadata.
        /// </summary>
        private const string _AccessKey = "<ACCESS_KEY>";
        /// <summary>
        /// Key passed to Cryptography.StrToCrypt when the calling-assembly JSON is encrypted.
        /// </summary>
        private const string _IntegrationSecret = "<INTEGRATION_SECRET>";

        /// <summary>
        /// Caller identifier from the constructor, sent as the "CallerId" metadata entry on every
        /// call.
        /// </summary>
        private readonly string _CallerId;

        /// <summary>
        /// Encrypted JSON of a DTOAssembly, rebuilt before every authentication except LogInAsync,
        /// and read by the serial-code, credential-hash and reCAPTCHA requests.
        /// </summary>
        private string _EncryptedAssembly;

        /// <summary>
        /// Captured in the constructor by Assembly.GetCallingAssembly, so it is the assembly whose
        /// code created this instance; it feeds DTOAssembly and the "Pilot" metadata entry.
        /// </summary>
        private readonly Assembly _CallingAssembly;

        /// <summary>
        /// Null until an authentication completes, and null again after ClearAuthorization or once
        /// GetAuthorization finds it expired.
        /// </summary>
        private Authorization _LastAuthorization;
        private readonly Mapper _Mapper;
        /// <summary>
        /// Set to true only after a reply has been mapped, so a call that throws leaves it as it
        /// was.
        /// </summary>
        private bool _Authorized;

        /// <summary>
        /// Replaced together with _GrpcChannel by InstanceConnection; requests go through the
        /// channel wrapped with ErrorHandlerInterceptor.
        /// </summary>
        private AuthCredential.AuthCredentialClient _GrpcAuthCredentialClient;
        private GrpcChannel _GrpcChannel;

        /// <summary>
        /// Returns true on every path that completes; a failing call leaves by exception before the
        /// stored authorization or the flag changes.
        /// </summary>
        public bool AuthenticateByPassword(string aUsername, string aPassword)
        {
            var cDTOAssembly = new DTOAssembly(this._CallingAssembly);
            _EncryptedAssembly = Cryptography.StrToCrypt(cDTOAssembly.ToJson(), _IntegrationSecret);

            // Each authentication builds a new channel and client, disposing the previous channel.
            InstanceConnection();

            DTOAuthenticationResponse cDtoAuthenticationResponse = PasswordAuthentication(aUsername, aPassword);
            // The service reply was already mapped to DTOAuthenticationResponse; this second
            // mapping produces the stored authorization type.
            _LastAuthorization = _Mapper.Map<DTOAuthorization>(cDtoAuthenticationResponse);
            _Authorized = true;

            return true;
        }

        /// <summary>
        /// Follows the same sequence as AuthenticateByPassword, sending the serial code together
        /// with the freshly encrypted assembly.
        /// </summary>
        public bool AuthenticateBySerialCode(string aSerialCode)
        {
            var cDTOAssembly = new DTOAssembly(this._CallingAssembly);
            _EncryptedAssembly = Cryptography.StrToCrypt(cDTOAssembly.ToJson(), _IntegrationSecret);

            InstanceConnection();

            DTOAuthenticationResponse cDtoAuthenticationResponse = SerialCodeAuthentication(aSerialCode);
            _LastAuthorization = _Mapper.Map<DTOAuthorization>(cDtoAuthenticationResponse);
            _Authorized = true;

            return true;
        }

        /// <summary>
        /// Follows the same sequence, sending the hash as the request's CredentialReference.
        /// </summary>
        public bool AuthenticateByCredentialHash(string aCredentialHash)
        {
            var cDTOAssembly = new DTOAssembly(this._CallingAssembly);
            _EncryptedAssembly = Cryptography.StrToCrypt(cDTOAssembly.ToJson(), _IntegrationSecret);

            InstanceConnection();

            DTOAuthenticationResponse cDtoAuthenticationResponse = CredentialHashAuthentication(aCredentialHash);
            _LastAuthorization = _Mapper.Map<DTOAuthorization>(cDtoAuthenticationResponse);
            _Authorized = true;

            return true;
        }

        /// <summary>
        /// Follows the same sequence; the site key and the reCAPTCHA response are sent with the
        /// encrypted assembly.
        /// </summary>
        public bool AuthenticateByReCaptcha(string aSiteKey, string aReCaptchaCode)
        {
            var cDTOAssembly = new DTOAssembly(this._CallingAssembly);
            _EncryptedAssembly = Cryptography.StrToCrypt(cDTOAssembly.ToJson(), _IntegrationSecret);

            InstanceConnection();

            DTOAuthenticationResponse
                cDtoAuthenticationResponse = ReCaptchaAuthentication(aSiteKey, aReCaptchaCode);
            _LastAuthorization = _Mapper.Map<DTOAuthorization>(cDtoAuthenticationResponse);
            _Authorized = true;

            return true;
        }

        /// <summary>
        /// Blocking call that needs InstanceConnection to have run first, since the client field is
        /// null until then.
        /// </summary>
        private DTOAuthenticationResponse PasswordAuthentication(string aUsername, string aPassword)
        {
            GrpcPasswordAuthenticationResponse cGrpcDtoAuthenticationResponse =
                _GrpcAuthCredentialClient.PasswordAuthentication(
                    new GrpcPasswordAuthenticationRequest
                    {
                        Username = aUsername,
                        Password = aPassword
                    },
                    GetMetadata());

            return _Mapper.Map<DTOAuthenticationResponse>(cGrpcDtoAuthenticationResponse);
        }

        /// <summary>
        /// Sends _EncryptedAssembly as it stands at call time, so the caller must refresh it first,
        /// as the public methods do.
        /// </summary>
        private DTOAuthenticationResponse SerialCodeAuthentication(string aSerialCode)
        {
            GrpcSerialCodeAuthenticationResponse cGrpcDtoAuthenticationResponse =
                    _GrpcAuthCredentialClient.SerialCodeAuthentication(
                        new GrpcSerialCodeAuthenticationRequest
                        {
                            SerialCode = aSerialCode,
                            DtoAssembly = _EncryptedAssembly
                        },
                        GetMetadata());

            return _Mapper.Map<DTOAuthenticationResponse>(cGrpcDtoAuthenticationResponse);
        }

        private DTOAuthenticationResponse CredentialHashAuthentication(string aCredentialHash)
        {
            GrpcCredentialHashAuthenticationResponse cGrpcDtoAuthenticationResponse =
                _GrpcAuthCredentialClient.CredentialHashAuthentication(
                    new GrpcCredentialHashAuthenticationRequest
                    {
                        CredentialReference = aCredentialHash,
                        DtoAssembly = _EncryptedAssembly
                    },
                    GetMetadata());

            return _Mapper.Map<DTOAuthenticationResponse>(cGrpcDtoAuthenticationResponse);
        }

        private DTOAuthenticationResponse ReCaptchaAuthentication(string aSiteKey, string aReCaptchaCode)
        {
            GrpcReCaptchaAuthenticationResponse cGrpcDtoAuthenticationResponse =
                _GrpcAuthCredentialClient.ReCaptchaAuthentication(
                    new GrpcReCaptchaAuthenticationRequest
                    {
                        SiteKey = aSiteKey,
                        ReCaptchaResponse = aReCaptchaCode,
                        DtoAssembly = _EncryptedAssembly
                    },
                    GetMetadata());

            return _Mapper.Map<DTOAuthenticationResponse>(cGrpcDtoAuthenticationResponse);
        }

        /// <summary>
        /// Checks a serial code without touching the stored authorization or the flag, though it
        /// still replaces the channel and client.
        /// </summary>
        public async Task<DTOBoolResponse> ValidateSerialCodeAsync(string aSerialCode)
        {
            InstanceConnection();

            GrpcValidateSerialCodeResponse cGrpcDtoBoolResponse =
                await this._GrpcAuthCredentialClient.ValidateSerialCodeAsync(
                    new GrpcValidateSerialCodeRequest
                    {
                        Serial = aSerialCode
                    },
                    GetMetadata());

            return this._Mapper.Map<DTOBoolResponse>(cGrpcDtoBoolResponse);
        }

        [Serializable]
        private class DTOAssembly
        {
            public Guid CompilationId { get; set; }

            public string Name { get; set; }

            public string FullName { get; set; }

            public Version Version { get; set; }

            public DateTime CompiledAt { get; set; }

            public string Username { get; set; }

            public string MachineName { get; set; }

            public DTOAssembly(Assembly aAssembly)
            {
                // ModuleVersionId is a GUID that changes with each build of the module, so it
                // identifies this exact compilation.
                CompilationId = aAssembly.ManifestModule.ModuleVersionId;
                Name = aAssembly.GetName().Name;
                FullName = aAssembly.GetName().FullName;
                Version = aAssembly.GetName().Version;
                // Time the snapshot is taken, in UTC, not a value read from the assembly.
                CompiledAt = DateTime.UtcNow;
                Username = System.Environment.UserName;
                MachineName = System.Environment.MachineName;
            }
        }

        /// <summary>
        /// Dispatcher behind the second constructor. aAuthCode means something different for each
        /// type: the serial code, the credential hash, the reCAPTCHA response paired with
        /// aRecaptchaSiteKey, or the username paired with aPassword. For example,
        /// Authorize("user1", Password, aPassword: "p") sends Username "user1" and Password "p".
        /// </summary>
        public bool Authorize(string aAuthCode, Enum.AuthorizationType aAuthType, string aRecaptchaSiteKey = "",
            string aPassword = "")
        {
            var cDtoAssembly = new DTOAssembly(this._CallingAssembly);
            _EncryptedAssembly = Cryptography.StrToCrypt(cDtoAssembly.ToJson(), _IntegrationSecret);

            InstanceConnection();

            DTOAuthenticationResponse cDtoAuthenticationResponse;
            switch (aAuthType)
            {
                case Enum.AuthorizationType.SerialCode:
                    cDtoAuthenticationResponse = SerialCodeAuthentication(aAuthCode);
                    break;
                case Enum.AuthorizationType.CredentialHash:
                    cDtoAuthenticationResponse = CredentialHashAuthentication(aAuthCode);
                    break;
                case Enum.AuthorizationType.ReCaptcha:
                    cDtoAuthenticationResponse = ReCaptchaAuthentication(aRecaptchaSiteKey, aAuthCode);
                    break;
                case Enum.AuthorizationType.Password:
                    cDtoAuthenticationResponse = PasswordAuthentication(aAuthCode, aPassword);
                    break;
                // Reached for any enum value not listed; the channel has already been rebuilt, but
                // the stored authorization and flag are unchanged.
                default:
                    throw new AuthException("Invalid Authorization Type", "Please, select a valid Authorization Type.");
            }

            _LastAuthorization = _Mapper.Map<DTOAuthorization>(cDtoAuthenticationResponse);
            _Authorized = true;

            return true;
        }

        /// <summary>
        /// Async counterpart of the password path; aPasswordHash goes into the request's Password
        /// field unchanged.
        /// </summary>
        public async Task<bool> LogInAsync(string aUsername, string aPasswordHash)
        {
            // The password request carries no assembly payload, so none is built here.
            InstanceConnection();

            GrpcPasswordAuthenticationResponse cGrpcDtoAuthenticationResponse =
                await _GrpcAuthCredentialClient.PasswordAuthenticationAsync(
                    new GrpcPasswordAuthenticationRequest
                    {
                        Username = aUsername,
                        Password = aPasswordHash
                    },
                    GetMetadata());

            DTOAuthenticationResponse cDtoAuthenticationResponse = _Mapper.Map<DTOAuthenticationResponse>(cGrpcDtoAuthenticationResponse);
            _LastAuthorization = _Mapper.Map<DTOAuthorization>(cDtoAuthenticationResponse);
            _Authorized = true;

            return true;
        }

        public bool IsAuthorized()
        {
            return _Authorized;
        }

        /// <summary>
        /// Starts with no authorization; no channel exists until the first call that needs one.
        /// </summary>
        public Authorizer(string aCallerId)
        {
            _Mapper = Mapper.Instance;
            _CallingAssembly = Assembly.GetCallingAssembly();
            _CallerId = aCallerId;
            ClearAuthorization();
        }

        /// <summary>
        /// Authenticates at once through Authorize, so an exception from the service or an invalid
        /// type leaves the constructor and no instance is returned.
        /// </summary>
        public Authorizer(string aAuthCode, Enum.AuthorizationType aAuthType, string aCallerId, string aRecaptchaSiteKey = "",
            string aPassword = "")
        {
            _CallerId = aCallerId;
            _Mapper = Mapper.Instance;
            // Must be set before Authorize runs, because DTOAssembly and GetMetadata both read it.
            _CallingAssembly = Assembly.GetCallingAssembly();

            Authorize(aAuthCode, aAuthType, aRecaptchaSiteKey, aPassword);
        }

        private void InstanceConnection()
        {
            // Disposes the previous channel so it is not left open when replaced; on the first
            // call the field is null and nothing is disposed.
            _GrpcChannel?.Dispose();
            _GrpcChannel = ConfigureChannel();
            var cCallInvoker = _GrpcChannel
                .Intercept(new ErrorHandlerInterceptor());

            _GrpcAuthCredentialClient = new AuthCredential.AuthCredentialClient(cCallInvoker);
        }

        private static GrpcChannel ConfigureChannel()
        {
            // The environment variable takes precedence over the constant, and a plain
            // HttpClientHandler is supplied as the transport.
            return GrpcChannel.ForAddress(System.Environment.GetEnvironmentVariable("AUTH_GRPC_URL") ?? _GrpcChannelUrl, new GrpcChannelOptions
            {
                HttpHandler = new HttpClientHandler()
            });
        }

        /// <summary>
        /// Built fresh for each call from the access key, the calling assembly's module version id
        /// as returned by GetString, and the caller id.
        /// </summary>
        private Metadata GetMetadata()
        {
            return new Metadata
            {
                new Metadata.Entry("EMB-314", _AccessKey),
                new Metadata.Entry("Pilot", _CallingAssembly.ManifestModule.ModuleVersionId.GetString()),
                new Metadata.Entry("CallerId", _CallerId)
            };
        }

        public Authorization GetAuthorization()
        {
            // Also resets the flag, so IsAuthorized agrees with the missing authorization.
            if (_LastAuthorization.IsNull())
            {
                _Authorized = false;
                return null;
            }

            // An expired authorization is discarded, so later calls also return null until a new
            // authentication succeeds.
            if (_LastAuthorization.HasExpired())
            {
                ClearAuthorization();
                return null;
            }

            return _LastAuthorization;
        }

        /// <summary>
        /// Resets only the authorization state; the channel and client stay in place for later
        /// calls.
        /// </summary>
        public void ClearAuthorization()
        {
            _Authorized = false;
            _LastAuthorization = null;
        }

        /// <summary>
        /// Called only from Dispose.
        /// </summary>
        private void KillInstances()
        {
            ClearAuthorization();
            // The client is dropped and its channel disposed here; the Authenticate and Authorize
            // methods build new ones.
            _GrpcAuthCredentialClient = null;
            _GrpcChannel?.Dispose();
            _GrpcChannel = null;
        }

        public void Dispose()
        {
            KillInstances();
        }
    }
}
