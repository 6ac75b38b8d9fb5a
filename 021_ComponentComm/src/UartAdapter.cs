/*
 * Wraps a serial port as a CommAdapter. The constructor reads seven setting strings for a
 * described port and applies them in order; the name comes first because that step creates the
 * SerialPort the later setters configure. Open subscribes to the port's events and starts a
 * background worker. Each DataReceived event releases a semaphore, and the worker wakes, reads
 * whatever bytes are waiting and offers them to _rxData. Close waits out any read in progress,
 * detaches the handlers, cancels and joins the worker through Dispose, then closes the port.
 * Static members list port names and descriptions and track which names appear between Detect
 * calls.
 */
namespace Component.Comm;

using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;

using Component.Sharemem;

using PEBakery.Helper;

using Share;

public class UartAdapter : CommAdapter
{
    private SerialPort _mSerialPort;

    /// <summary>
    /// Port names recorded by the last Detect call, shared by all instances; null until Detect
    /// first runs.
    /// </summary>
    private static List<string> _mPortList;

    private bool _mIsClosing;
    private Task _mWorkerTask;
    /// <summary>
    /// True only while the worker is reading a batch; Close spins until it is false so the port is
    /// not closed mid-read.
    /// </summary>
    private bool _mWorkerIsAlive;
    /// <summary>
    /// Counts DataReceived signals not yet handled; the maximum of int.MaxValue keeps bursts of
    /// events from overflowing the count.
    /// </summary>
    private readonly Semaphore _mDataRcvSem;

    // 取消工作线程的方法
    private CancellationTokenSource _mTokenSource;

    public UartAdapter(string strDesc)
    {
        // Indexes 0 to 6 are read as name, baud choice, custom baud, parity, data bits, stop bits
        // and flow control; any setter that rejects its string aborts construction with an
        // exception, before the semaphore is created.
        var strSettingStr = new StreamPortSettingFile().Read(strDesc);
        /*			
                    portName: 		COM0	// 端口的标识. 在Windows系统中, 这个标识是COM0、COM1、COM2这样的串口标识符, 在Linux系统中, 这个标识是/dev/ttyS0这样的串口标识符.
                    baudRate: 		115200	// 波特率
                    parity: 		无		// 
                    dataBits: 		8		//
                    stopBits: 		1		//
                    flowControl: 	无	
        */

        if (strSettingStr != null)
        {
            {
                // (1) 端口名
                if (!this.SetPortName(strSettingStr[0]))
                    throw new Exception($"Error, 端口号设置失败, The setting string is \"{strSettingStr[0]}\"");
            }
            {
                // (2) 波特率
                if (strSettingStr[1] == "_USER_DEFINE_")
                {
                    // When index 1 is the _USER_DEFINE_ marker the rate comes from index 2, so
                    // {"COM3","_USER_DEFINE_","250000",...} sets 250000 baud.
                    if (!this.SetPortBaudRate(strSettingStr[2]))
                        throw new Exception($"Error, 波特率设置失败, The setting string is \"{strSettingStr[2]}\"");
                }
                else
                {
                    if (!this.SetPortBaudRate(strSettingStr[1]))
                        throw new Exception($"Error, 波特率设置失败, The setting string is \"{strSettingStr[1]}\"");
                }
            }
            {
                // (3) 检验
                if (!this.SetPortParity(strSettingStr[3]))
                    throw new Exception($"Error, 检验设置失败, The setting string is \"{strSettingStr[3]}\"");
            }
            {
                // (4) 数据位
                if (!this.SetPortDataBits(strSettingStr[4]))
                    throw new Exception($"Error, 数据位设置失败, The setting string is \"{strSettingStr[4]}\"");
            }
            {
                // (5) 停止位
                if (!this.SetPortStopBits(strSettingStr[5]))
                    throw new Exception($"Error, 停止位设置失败, The setting string is \"{strSettingStr[5]}\"");
            }
            {
                // (6) 流控制
                if (!this.SetFlowCtrl(strSettingStr[6]))
                    throw new Exception($"Error, 流控制设置失败, The setting string is \"{strSettingStr[6]}\"");
            }

            // 初始化数据接收线程信号量
            _mDataRcvSem = new Semaphore(initialCount: 0, maximumCount: int.MaxValue);
        }
        else
        {
            // Reached when the settings reader returns null for this description.
            throw new Exception($"Error, UARTPort的设置字符串解析失败");
        }
    }

    /// <summary>
    /// Runs on the task started by Open and loops until the token is cancelled, handling one
    /// semaphore signal per pass.
    /// </summary>
    private void DoWorker()
    {
        var myToken = _mTokenSource.Token;
        while (!myToken.IsCancellationRequested)
        {
            if (_mWorkerIsAlive || myToken.IsCancellationRequested)
                continue;
            try
            {
                if (!myToken.IsCancellationRequested)
                {
                    // Blocks until OnDataReceived or Dispose releases the semaphore; Dispose
                    // cancels first, so the check below ends the loop on that wakeup.
                    _mDataRcvSem.WaitOne();
                }
            }
            catch (ThreadInterruptedException)
            {
                break;
            }

            if (myToken.IsCancellationRequested)
            {
                _mWorkerIsAlive = false;
                break;
            }
            // 该线程天然互斥，不需要使用Interlocked进行原子操作更改_mWorkerIsAlive。
            _mWorkerIsAlive = true;

            #region 数据接收完成时执行的代码
            {
                int length = _mSerialPort.BytesToRead;
                LogKit.Log("<Uart> received {" + length + "}"); // 打印实际读取到的字节量
                // One wakeup drains every byte buffered so far, so extra signals for the same
                // burst, or a leftover release from Dispose, find zero bytes and are skipped.
                if (length == 0)
                {
                    _mWorkerIsAlive = false;
                    continue;
                }

                byte[] bytes = new byte[length];
                try
                {
                    int count = _mSerialPort.Read(bytes, 0, length);
                    _rxData.Offer(bytes);
                    LogKit.Log("Uart: count=" + count); // 打印实际读取的字节量
                }
                catch (Exception ex)
                {
                    // A failed read goes to HandleDataReceivedError and the loop keeps waiting for
                    // the next signal.
                    HandleDataReceivedError(ex);
                }
            }

            _mWorkerIsAlive = false;
            #endregion
        }
    }

    private void OnErrorReceived(object sender, SerialErrorReceivedEventArgs e)
    {
        HandleSerialError(e.EventType);
    }

    private void OnPinChanged(object sender, SerialPinChangedEventArgs e)
    {
        HandleSerialPinChanged(e.EventType);
    }

    private void OnDataReceived(object sender, SerialDataReceivedEventArgs e) //接收串口数据
    {
        // Only signals the worker; the bytes themselves are read on the worker task.
        _mDataRcvSem.Release();
    }

    public virtual void Dispose()
    {
        // Cancel must come before Release so the worker, woken from WaitOne, sees the request and
        // exits instead of waiting again; Wait then blocks until the task ends.
        _mTokenSource?.Cancel();
        _mDataRcvSem.Release();
        _mWorkerTask?.Wait();
    }

    private static StopBits Str2StopBit(object stopBits)
    {
        // Empty text maps to StopBits.None, which the setter treats as a rejection.
        string input = stopBits.ToString();
        if (string.IsNullOrEmpty(input))
            return StopBits.None;

        // Trimming lets " 1 " match the same as "1".
        input = input.Trim();

        if (input.EqualsAnyI("one", "1"))
        {
            return StopBits.One;
        }
        else if (input.EqualsAnyI("two", "2"))
        {
            return StopBits.Two;
        }
        else if (input.EqualsAnyI("one_point_five", "1.5"))
        {
            return StopBits.OnePointFive;
        }
        else
        {
            return StopBits.None;
        }
    }

    private static string StopBit2Str(StopBits stopBits)
    {
        // Inverse of Str2StopBit, e.g. StopBits.OnePointFive gives "1.5"; any other value is shown
        // as "StopBits." plus its name.
        if (stopBits == StopBits.One)
        {
            return "1";
        }
        else if (stopBits == StopBits.Two)
        {
            return "2";
        }
        else if (stopBits == StopBits.OnePointFive)
        {
            return "1.5";
        }
        else if (stopBits == StopBits.None)
        {
            return "None";
        }
        else
        {
            return $"StopBits.{stopBits.ToString()}";
        }
    }

    public override string ToString()
    {
        // Produces text such as "COM3-115200-None-8-1-None".
        return $"{_mSerialPort.PortName}-{_mSerialPort.BaudRate}-{_mSerialPort.Parity.ToString()}-{_mSerialPort.DataBits}-{StopBit2Str(_mSerialPort.StopBits)}-{this._mSerialPort.Handshake}";
    }

    public override bool Open()
    {
        // SerialPort.Open throws if the port cannot be opened, so the setup below runs only after
        // a successful open.
        _mSerialPort.Open();
        if (_mSerialPort.IsOpen)
        {
            _mSerialPort.ReadTimeout = Timeout.Recv;

            _mIsClosing = false;

            _mSerialPort.ErrorReceived += OnErrorReceived;
            _mSerialPort.PinChanged += OnPinChanged;
            _mSerialPort.DataReceived += OnDataReceived;

            _mTokenSource = new CancellationTokenSource();
            // A fresh token source on each Open, because Dispose cancels the previous one.
            _mWorkerTask = Task.Factory.StartNew(DoWorker, _mTokenSource.Token);
        }

        return _mSerialPort.IsOpen;
    }

    public override void Close()
    {
        // While this flag is set, the Write methods send without checking IsOpened.
        _mIsClosing = true;

        _mSerialPort.DtrEnable = false;

        // Busy-waits until the worker finishes any batch it is reading.
        SpinWait.SpinUntil(() => !_mWorkerIsAlive);

        // The next Open subscribes again and starts its own worker.
        _mSerialPort.ErrorReceived -= OnErrorReceived;
        _mSerialPort.PinChanged -= OnPinChanged;
        _mSerialPort.DataReceived -= OnDataReceived;
        // Cancels and joins the worker while the port is still open.
        Dispose();

        _mSerialPort.Close();

        HandleAdapterClosed();
    }

    public override bool IsOpened => _mSerialPort is { IsOpen: true };

    public override void WriteData(string text)
    {
        LogKit.Log($"Uart_Ports:{_mSerialPort.PortName}-" + "S>T{" + text + "}[Str]");

        // Text is dropped only when the adapter is not closing and the port is not open; during
        // Close the write is attempted anyway.
        if (!_mIsClosing)
            if (!IsOpened)
            {
                return;
            }

        _mSerialPort.Write(text);
    }

    public override void WriteLine(string text)
    {
        if (!_mIsClosing)
            if (!IsOpened)
            {
                return;
            }

        _mSerialPort.Write(text + "\r\n");
    }

    public override void WriteData(byte[] buffer, int offset, int count)
    {
        // Logs the whole buffer in hex, e.g. {0x01,0xAB} as 01-AB, regardless of offset and count.
        LogKit.Log($"Uart_Ports:{_mSerialPort.PortName}-" + "S>T{" + "SendData:count" + count + "}{" + BitConverter.ToString(buffer) + "}[Hex]");

        if (!_mIsClosing)
            if (!IsOpened)
            {
                return;
            }

        _mSerialPort.Write(buffer, offset, count);
    }

    private bool SetPortName(string portName)
    {
        // 创建所需的串口实例
        {
            // A new port with defaults of 115200 baud, 8 data bits, no parity and one stop bit;
            // the later setters override these.
            this._mSerialPort = new SerialPort
            {
                PortName = portName,
                BaudRate = 115200,
                DataBits = 8,
                Parity = Parity.None,
                StopBits = StopBits.One,
                DiscardNull = false,
            };
        }

        // 先判断被设定的串口是否存在
        if (SerialPortHelper.EnumeratePorts().ContainsI(_mSerialPort.PortName))
        {
        }
        else
        {
            // Names not in the enumerated list are rejected, and the port object created above is
            // kept.
            LogKit.Log($"Uart [{_mSerialPort.PortName}]设置错误，请检查设置或者设备是否被占用");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Empty or non-numeric text fails, e.g. "9600" sets 9600 while "9600bps" returns false.
    /// </summary>
    private bool SetPortBaudRate(string portBaudRate)
    {
        // 设置波特率
        if (portBaudRate.Equals(string.Empty))
        {
            return false;
        }
        else
        {
            if (int.TryParse(portBaudRate, out var baudRate))
            {
                _mSerialPort.BaudRate = baudRate;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The parse ignores case, so "even" gives Parity.Even; numeric text such as "2" also parses.
    /// </summary>
    private bool SetPortParity(string portParity)
    {
        // 设置串口的检验位
        if (Enum.TryParse(portParity, true, out Parity parity))
        {
            _mSerialPort.Parity = parity;
        }
        else
        {
            return false;
        }
        return true;
    }

    private bool SetPortDataBits(string portDataBits)
    {
        // 设置串口的数据位
        if (int.TryParse(portDataBits, out var databits))
        {
            _mSerialPort.DataBits = databits;
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Because None signals failure from Str2StopBit, the settings can never select StopBits.None.
    /// </summary>
    private bool SetPortStopBits(string portStopBits)
    {
        // 设置串口的停止位
        var tempStopBit = Str2StopBit(portStopBits);
        if (tempStopBit != StopBits.None)
        {
            _mSerialPort.StopBits = tempStopBit;
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Takes the Handshake value as a number: 0 None, 1 XOnXOff, 2 RequestToSend, 3
    /// RequestToSendXOnXOff.
    /// </summary>
    private bool SetFlowCtrl(string flowCtrl)
    {
        // 设置串口的流控制
        if (int.TryParse(flowCtrl, out var handshake))
        {
            _mSerialPort.Handshake = (Handshake)handshake;
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Copy of the last detected names, or an empty array before Detect has run.
    /// </summary>
    public static string[] PortNames => _mPortList?.ToArray() ?? new string[0];

    private static string FormatPortName(object portName)
    {
        // On Unix prefixes /dev/ to the name; both branches append two spaces.
        return System.Environment.OSVersion.Platform == PlatformID.Unix
            ? $"/dev/{portName}  " // Mono returns short name...
            : $"{portName}  ";     // Microsoft returns long name
    }

    public static string[] PortDescs
    {
        get
        {
            List<string> portList = new List<string>();
            // Runs a WMI query on each get and returns the Description of every device whose
            // ClassGuid matches this class.
            WqlObjectQuery wqlObjectQuery = new WqlObjectQuery("SELECT * FROM Win32_PnPEntity WHERE ClassGuid=\"{4d36e978-e325-11ce-bfc1-08002be10318}\"");
            using ManagementObjectSearcher search = new ManagementObjectSearcher(wqlObjectQuery);
            ManagementObjectCollection collection = search.Get();
            foreach (ManagementBaseObject managementObject in collection)
            {
                ManagementObject device = (ManagementObject)managementObject;
                string description = device["Description"].ToString();
                portList.Add(description);
            }
            return portList.ToArray();
        }
    }

    private static string ToStr(IEnumerable<string> str)
    {
        // Joins names with a trailing space, e.g. ["COM1","COM3"] gives "COM1 COM3 ".
        return str.Aggregate("", (current, s) => current + (s + " "));
    }

    /// <summary>
    /// Compares the current port names with those from the previous call, and through isPlugin
    /// reports whether a new name appeared.
    /// </summary>
    public static string[] Detect(ref bool isPlugin)
    {
        if (_mPortList == null)
        {
            _mPortList = new List<string>();
        }

        var newPorts = SerialPortHelper.EnumeratePorts();

        bool AllPortsKnown() => newPorts.All(x => _mPortList.Contains(x));

        // Covers no ports or no new names; the stored list is replaced so removed ports drop out,
        // e.g. [COM1,COM3] then [COM1] stores [COM1] and reports false.
        if (newPorts.Length == 0 || AllPortsKnown())
        {
            if (_mPortList.Count != 0)
                LogKit.Log($"串口端口插入检测: 检测到无新端口插入 {ToStr(newPorts)}");

            _mPortList = newPorts.ToList();
            isPlugin = false;
            return PortNames;
        }

        // A new name with a changed count, e.g. [COM1] then [COM1,COM4], stores the new list and
        // sets isPlugin to true.
        if (_mPortList.Count != newPorts.Length)
        {
            LogKit.Log($"串口端口插入检测：有新的端口插入，检测到所有端口：{ToStr(newPorts)}");
            _mPortList = newPorts.ToList();
            isPlugin = true;
            return PortNames;
        }

        LogKit.Log($"串口端口插入检测：提示信息1，这里的代码不可达");
        isPlugin = false;
        return PortNames;
    }
}
