/*
 * Holds the fixed English text of proxy socket error messages as static read-only fields; code
 * such as the Socks5 handshake looks them up by passing typeof(ProxySocketStrings) and the field
 * name as a string to Messages.GetString, so renaming a field also means changing every such name
 * string.
 */
using System.Resources;

namespace Rebex.Net
{
	/// <summary>
	/// Internal Rebex.Net strings.
	/// </summary>
	internal class ProxySocketStrings
	{
		public static readonly string AlreadyConnected = "Socket is already connected.";
		/// <summary>
		/// Used by the Socks5 ReceiveAll loop when Available turns negative.
		/// </summary>
		public static readonly string ConnectionClosed = "Connection was closed by the proxy.";
		public static readonly string ControlSocketNotConnected = "Control socket is not connected.";
		public static readonly string DemoExpired = "Trial version of Rebex ProxySocket for .NET has expired. Please consider registering at http://www.vendor.example/.";
		/// <summary>
		/// Format text: argument {1} is printed before argument {0}, so callers must pass them in
		/// that order.
		/// </summary>
		public static readonly string HttpError = "Error {1} returned by a HTTP proxy ({0}).";
		public static readonly string HttpInvalidResponse = "Invalid HTTP response.";
		public static readonly string HttpNotSupported = "This method is not supported by a HTTP proxy.";
		public static readonly string InvalidOperation = "Operation is not allowed in the current state.";
		public static readonly string NotConnected = "Socket is not connected.";
		/// <summary>
		/// Raised when Dns.EndResolve throws a SocketException for the proxy host.
		/// </summary>
		public static readonly string ResolveFailed = "Unable to resolve hostname.";
		public static readonly string Socks4RequestFailed = "Socks4 request failed with code {0}.";
		public static readonly string Socks5AddressTypeNotSupported = "Address type not supported.";
		public static readonly string Socks5AuthenticationFailed = "Authentication failed.";
		public static readonly string Socks5CommandNotSupported = "Command not supported.";
		public static readonly string Socks5ConnectionNotAllowed = "Connection not allowed by ruleset.";
		public static readonly string Socks5ConnectionRefused = "Connection refused.";
		/// <summary>
		/// Chosen when the Socks5 reply's address type byte is 0x03; 0x04 selects
		/// Socks5NewIpResponse below.
		/// </summary>
		public static readonly string Socks5DomainResponseInsteadIp = "Server returned domain name, but IPv4 address was expected.";
		public static readonly string Socks5GeneralFailure = "General server failure.";
		public static readonly string Socks5HostUnreachable = "Host unreachable.";
		public static readonly string Socks5InvalidResponse = "Invalid Socks5 response.";
		public static readonly string Socks5NetworkUnreachable = "Network unreachable.";
		public static readonly string Socks5NewIpResponse = "Server returned IPv6 address, which is not supported yet.";
		public static readonly string Socks5NoAcceptableMethods = "No acceptable authentication method found.";
		/// <summary>
		/// Chosen when the first byte of the authentication reply is 0x00.
		/// </summary>
		public static readonly string Socks5NotSupported = "Socks5 not supported by the Socks server.";
		public static readonly string Socks5TtlExpired = "TTL expired.";
		public static readonly string Socks5UnknownAddressType = "Unknown address type.";
		/// <summary>
		/// Fallback for any Socks5 reply code above 0x08.
		/// </summary>
		public static readonly string Socks5UnknownError = "Unknown error.";
	}
}
