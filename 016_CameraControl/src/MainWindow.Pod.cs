using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;

namespace CameraControl
{
  /// <summary>
  /// The camera pod's side of the window: status display, frame checks and sending.
  /// </summary>
  public partial class MainWindow
  {
    public delegate void CommandIntMessageAlerts(CommandIntPacket packet);

    public delegate void TiltCameraStatusMessageAlerts(TiltCamerStatusPacket packet);

    /// <summary>
    /// Ids of the valid acks (0) and status frames (1) since the CheckConnect watchdog's last pass.
    /// </summary>
    private readonly List<int> _msgIdList0 = new List<int>();
    private readonly List<int> _msgIdList1 = new List<int>();

    private void OnUi(Action action)
    {
      if (this.Dispatcher.CheckAccess())
      {
        action();
      }
      else
      {
        this.Dispatcher.BeginInvoke(action);
      }
    }

    private void SetTextBlock(TextBlock textBlock, string text)
    {
      OnUi(() => textBlock.Text = text);
    }

    private void LBStatus(string text)
    {
      SetTextBlock(this.LabT, text);
    }

    private void LBStatus(string status, string mode)
    {
      PageMavStatusChange(status);
      PageMavModeStat(mode);
    }

    /// <summary>
    /// The pod's status: progress, cover, pressure %, pitch direction and angle; a finished state's
    /// text in its colour, and the light reading (text on its colour) when there is one.
    /// </summary>
    private void LBStatus(string senStr, string opStr, string pressing, string ioStr, double angle, Color senClr, string senStrb,
      string light = null, Color lightClr = default(Color))
    {
      OnUi(() =>
      {
        this.LabZheng.Text = senStr;
        this.LabQian.Text = opStr;
        this.LabHou.Text = pressing + "%";
        this.LabZuo.Text = ioStr;
        this.LabYou.Text = angle.ToString("0.0") + "°";
        this.LabPos.Text = senStrb;
        this.LabPos.Foreground = new SolidColorBrush(senClr);
        this.LabSpeed.Text = light ?? "";
        this.LabSpeed.Background = light == null ? Brushes.Transparent : new SolidColorBrush(lightClr);
        this.LabSpeed.Foreground = lightClr == Colors.White ? Brushes.Black : Brushes.White;
      });
    }

    private void LBWifiStatu(string text)
    {
      SetTextBlock(this.TbWifiStatus, text);
    }

    private void PageMavStatusChange(string text)
    {
      SetTextBlock(this.LabZheng, text);
    }

    private void PageMavModeStat(string text)
    {
      SetTextBlock(this.LabQian, text);
    }

    private bool Send_CommandLong(CommandLongPayload clPayload)
    {
      try
      {
        return SendToServer(new CommandLongPacket().EncoderPayload(clPayload));
      }
      catch (Exception e)
      {
      }
      return false;
    }

    private bool Send_JsonPayload(JsonPayload jsonPayload)
    {
      try
      {
        return SendToServer(new JsonPacket().EncoderPayload(jsonPayload));
      }
      catch (Exception e)
      {
      }
      return false;
    }

    /// <summary>
    /// Index of the next MAVLink v2 start byte at or after start, or -1.
    /// </summary>
    private static int SearchFrame(byte[] buffer, int len, int start)
    {
      return start < len ? Array.IndexOf(buffer, PacketV2Helper.MagicMarkerV2, start, len - start) : -1;
    }

    /// <summary>
    /// Whether the whole frame starting at index, signature included, is in the buffer.
    /// </summary>
    private static bool CheckFrameInx(byte[] buffer, int index)
    {
      if (index + CommandIntProtocol.HeaderLen > buffer.Length)
      {
        return false;
      }
      var end = PacketV2Helper.GetSignatureStartIndex(buffer, index)
        + (PacketV2Helper.CheckSignaturePresent(buffer, index) ? PacketV2Helper.SignatureByteSize : 0);
      return end <= buffer.Length;
    }

    private static bool CheckCRC(byte[] buffer, int index, byte crcExtra)
    {
      return PacketV2Helper.VerifyCrc(buffer, index, crcExtra);
    }

    private void RaiseCommandIntMessageArrive(CommandIntPacket packet)
    {
      CommandIntMessageArrive?.Invoke(packet);
    }

    private void RaiseCommandAckMessageArrive(CommandAckPacket packet)
    {
      // Nothing in the window listens to a command ack; the caller has already handled it.
    }

    private void RaiseTiltCameraStatusMessageArrive(TiltCamerStatusPacket packet)
    {
      TiltCameraStatusMessageArrive?.Invoke(packet);
    }

    private void MainWindow_CommandIntMessageArrive(CommandIntPacket packet)
    {
      SetTextBlock(this.TBlockStatus, "收到指令:" + DefClass.GetTiltCameraMavCmdType((int)packet.Payload.Command));
    }

    /// <summary>
    /// The cover button offers what the switch command will do next.
    /// </summary>
    private void MainWindow_TiltCameraStatusMessageArrive(TiltCamerStatusPacket packet)
    {
      OnUi(() => this.BtnOpenClose.Content = packet.ArrStateByAttitude == 2 ? "关盖" : "开盖");
    }
  }
}
