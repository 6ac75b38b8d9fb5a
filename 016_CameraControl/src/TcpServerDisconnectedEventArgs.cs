/*
 * Carries a TCP server endpoint, its address list and port, to handlers of a disconnection event,
 * and renders both as one string.
 */
using System;
using System.Linq;
using System.Net;

namespace CameraControl;

public class TcpServerDisconnectedEventArgs : EventArgs
{
	private readonly IPAddress[] addresses;

	private readonly int port;

	public IPAddress[] Addresses
	{
		get
		{
			return this.addresses;
		}
	}

	public int Port
	{
		get
		{
			return this.port;
		}
	}

	public TcpServerDisconnectedEventArgs(IPAddress[] ipAddresses, int port)
	{
		this.addresses = ipAddresses;
		this.port = port;
	}

	public override string ToString()
	{
		string text = this.addresses.Aggregate(string.Empty, (current, item) => current + item + ",");
		return "{" + text.TrimEnd(',') + ":" + this.port + "}";
	}
}
