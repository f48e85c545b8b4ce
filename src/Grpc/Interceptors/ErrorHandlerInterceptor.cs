  /*
   * Client gRPC interceptor that turns RpcException and UnauthorizedAccessException from unary
   * calls into AuthException, while other exceptions pass through unchanged. The async path wraps
   * only the response task, and the blocking path runs the call on the thread pool and waits.
   */
  using Galratix.Telvoto.Authenticator.Exceptions;
  using Grpc.Core;
  using Grpc.Core.Interceptors;

  namespace Galratix.Telvoto.Authenticator.Grpc.Interceptors;

  public class ErrorHandlerInterceptor : Interceptor
  {
  	public override AsyncUnaryCall<TResponse> AsyncUnaryCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context, AsyncUnaryCallContinuation<TRequest, TResponse> continuation)
  	{
  		var call = continuation(request, context);
  		// Headers, status, trailers and disposal still come from the original call.
  		return new AsyncUnaryCall<TResponse>(HandleResponse(call.ResponseAsync), call.ResponseHeadersAsync, call.GetStatus, call.GetTrailers, call.Dispose);
  	}

  	public override TResponse BlockingUnaryCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context, BlockingUnaryCallContinuation<TRequest, TResponse> continuation)
  	{
  		// The blocking call runs inside the task, so its failures get the same mapping.
  		return HandleResponse(Task.Run(() => continuation(request, context))).GetAwaiter().GetResult();
  	}

  	private async Task<TResponse> HandleResponse<TResponse>(Task<TResponse> inner)
  	{
  		try
  		{
  			return await inner;
  		}
  		catch (RpcException rex)
  		{
  			// Error gets the status code name, such as "Unauthenticated", and the message gets its
  			// detail text.
  			throw new AuthException(rex.Status.StatusCode.ToString(), rex.Status.Detail);
  		}
  		catch (UnauthorizedAccessException uex)
  		{
  			throw new AuthException("Unauthorized Access", uex.Message);
  		}
  	}
  }
