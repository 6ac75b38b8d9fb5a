/*
 * Carries a TCP server endpoint, its address list and port, plus the exception raised, to event
 * handlers, and renders all three as one string.
 */
using System;
using System.Linq;
using System.Net;

namespace CameraControl;

public class TcpServerExceptionOccurredEventArgs : EventArgs
{
	private readonly IPAddress[] addresses;

	private readonly int port;

	private readonly Exception exception;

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

	public Exception Exception
	{
		get
		{
			return this.exception;
		}
	}

	public TcpServerExceptionOccurredEventArgs(IPAddress[] ipAddresses, int port, Exception innerException)
	{
		this.addresses = ipAddresses;
		this.port = port;
		this.exception = innerException;
	}

	public override string ToString()
	{
		string text = this.addresses.Aggregate(string.Empty, (current, item) => current + item + ",");
		// Builds the same braced endpoint text as the disconnection arguments, then appends a
		// space and the exception's text; a null exception leaves nothing after the space.
		return "{" + text.TrimEnd(',') + ":" + this.port + "} " + this.exception;
	}
}
