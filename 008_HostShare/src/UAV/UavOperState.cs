/*
 * Nine states numbered 0 to 8; DisConnected, Connecting and Connected alias DisCnnt (0), Cnnting
 * (1) and Cnnted (3).
 */
using HostShare.UAV;
using System.Runtime.CompilerServices;

namespace HostShare.UAV
{
	public enum UavOperState
	{
		DisCnnt,
		Cnnting,
		ReCnnt,
		Cnnted,
		Armed,
		TakeOff,
		Cancelling,
		Transacting,
		Replaying,
		DisConnected = DisCnnt,
		Connecting = Cnnting,
		Connected = Cnnted
	}
}
