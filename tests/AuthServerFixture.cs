using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Galratix.Telvoto.Authenticator.Tests;

/// <summary>
/// Starts the licence server's stand-in (stubs/AuthServer, built beside the tests) on a free
/// loopback port and points AUTH_GRPC_URL at it.
/// </summary>
public sealed class AuthServerFixture : IDisposable
{
	private readonly Process _Server;

	public AuthServerFixture()
	{
		var cListener = new TcpListener(IPAddress.Loopback, 0);
		cListener.Start();
		int cPort = ((IPEndPoint)cListener.LocalEndpoint).Port;
		cListener.Stop();

		_Server = Process.Start(new ProcessStartInfo("dotnet", $"AuthServer.dll --urls http://127.0.0.1:{cPort} --Logging:LogLevel:Default=Warning")
		{
			WorkingDirectory = AppContext.BaseDirectory
		});
		Environment.SetEnvironmentVariable("AUTH_GRPC_URL", $"http://127.0.0.1:{cPort}");

		// Waits until the stand-in accepts connections.
		for (var cDeadline = DateTime.UtcNow.AddSeconds(30); ; Thread.Sleep(200))
		{
			try
			{
				using var cClient = new TcpClient("127.0.0.1", cPort);
				return;
			}
			catch (SocketException) when (DateTime.UtcNow < cDeadline && !_Server.HasExited)
			{
			}
		}
	}

	public void Dispose() => _Server.Kill(true);
}

[CollectionDefinition("AuthServer")]
public class AuthServerCollection : ICollectionFixture<AuthServerFixture>
{
}
