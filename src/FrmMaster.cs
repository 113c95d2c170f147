/*
 * Searches the local network for cameras of the family chosen in ddlType, lists them in the grid,
 * and opens a clicked device through that family's SDK. Once a device is open, the user can change
 * its network address, test the barrier and an RS-485 display card, and push server and MQTT
 * settings fetched over HTTP. preCamera records which of the five SDK families holds the open
 * device (1 to 5, in the same order as the ddlType items); every button handler branches on it,
 * and CloseDevice uses it to release the right handles. Searches run either through native SDK
 * callbacks or on background tasks; both post grid and status updates to the UI thread with
 * BeginInvoke. Those updates are dropped once tcpDiscoverToken has moved on, which btnStart_Click
 * and btnStop_Click do by incrementing it. A 500 ms WinForms timer ends the callback-driven
 * searches after a quiet spell.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Flurl.Http;
using ParkConfig.Client.Device.ShiJie;
using ParkConfig.SDK.Camera.HX;
using ParkConfig.SDK.Camera.XLT;

namespace ParkConfig
{
    /// <summary>
    /// 参数配置窗口
    /// </summary>
    public partial class FrmMaster : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Only builds the designer controls. SDK initialisation, combo filling and the quiet timer
        /// are left to FrmMaster_Load, so none of them exist until the form has loaded.
        /// </summary>
        public FrmMaster()
        {
            InitializeComponent();
        }
        /// <summary>
        /// True while a search is running. SDK callbacks, background workers and
        /// SearchQuietTimer_Tick all test it. For the callback-driven searches (indexes 0 and 1),
        /// setting it to false is what makes later callbacks be ignored.
        /// </summary>
        private bool isFind = false;
        /// <summary>
        /// ddlType index copied when a search starts (0 to 4). The stop handler, the quiet timer
        /// and the callbacks branch on this copy; ddlType is disabled during a search, so the two
        /// agree until the search ends.
        /// </summary>
        private int cameraIndex = 0;
        /// <summary>
        /// Set by the stop button for the worker-thread searches (indexes 3 and 4). It is volatile
        /// because those loops read it from a thread-pool thread.
        /// </summary>
        private volatile bool stopTcpDiscover = false;
        /// <summary>
        /// Search generation number, incremented by every start and stop. Each worker captures the
        /// value it was started with, and each queued UI update compares it again, so output from
        /// an older search is dropped. Example: start (token 1), stop (2), start (3); a late result
        /// posted by the first worker still carries 1 and is discarded.
        /// </summary>
        private volatile int tcpDiscoverToken = 0;
        /// <summary>
        /// Copy of tcpDiscoverToken taken at the last start or stop. The native search callbacks
        /// cannot capture a token from btnStart_Click, so they read this field. They then recheck
        /// it against tcpDiscoverToken inside the BeginInvoke delegate, because a later start or
        /// stop may have moved it by then.
        /// </summary>
        private volatile int activeSearchToken = 0;
        /// <summary>
        /// Per-family counts and Environment.TickCount stamps for the two callback searches. The
        /// counts feed the status text, the progress stamps limit that text to one update per 300
        /// ms, and the found stamps tell SearchQuietTimer_Tick how long it has been since the last
        /// device appeared.
        /// </summary>
        private int zsFoundCount = 0;
        private int qyFoundCount = 0;
        private int zsLastProgressTick = 0;
        private int qyLastProgressTick = 0;
        private int zsLastFoundTick = 0;
        private int qyLastFoundTick = 0;
        /// <summary>
        /// WinForms timer created in FrmMaster_Load. It ticks on the UI thread, so its handler can
        /// touch controls and the fields above without locking.
        /// </summary>
        private System.Windows.Forms.Timer searchQuietTimer;
        /// <summary>
        /// Quiet period after the last found device before a callback-driven search is declared
        /// finished.
        /// </summary>
        private const int SearchQuietTimeoutMs = 3000;
        /// <summary>
        /// List bound to the grid, replaced by a new list on each search. The callback searches
        /// append to it on the UI thread and rebind; the worker searches build a private list and
        /// swap it in at the end.
        /// </summary>
        public List<CameraModel> cameraArray = new List<CameraModel>();
        /// <summary>
        /// Native device handle shared by the ZsSDK and VzLPRSDK paths (preCamera 1, 4 and 5). A
        /// value of 0 means nothing is open, and CloseDevice resets it to 0.
        /// </summary>
        public int deviceHandle;
        /// <summary>
        /// Preview stream handle. CloseDevice stops it only when the value is above 0.
        /// </summary>
        public int playHandle;
        /// <summary>
        /// RS-485 channel handle opened on the device. SjSendSerialPacket and the preCamera 5
        /// display test refuse to send while it is 0 or below.
        /// </summary>
        public int serialHandle;
        /// <summary>
        /// Family of the device opened by the last row click: 1 to 5 in ddlType item order, or 0
        /// when none. Every device button switches on it, and CloseDevice uses it to choose which
        /// SDK releases the handles.
        /// </summary>
        public int preCamera;
        /// <summary>
        /// QySDK camera id. A value of -1 means no camera was added, and the preCamera 2 branches
        /// test it before calling the SDK.
        /// </summary>
        private int qyCamId = -1;
        /// <summary>
        /// HxSDK device handle; IntPtr.Zero means closed.
        /// </summary>
        public IntPtr hxHandle;
        /// <summary>
        /// Grid row of the opened device. The network-change and gate paths read its Ip and its
        /// ZsSnH/ZsSnL serial halves, so it must describe the same device that preCamera does.
        /// </summary>
        public CameraModel currentModel = new CameraModel();
        /// <summary>
        /// This and the other callback delegates below are held in fields so the garbage collector
        /// cannot reclaim them while native code still holds a function pointer built from them.
        /// </summary>
        public ZsSDK.VZLPRC_FIND_DEVICE_CALLBACK_EX find_DeviceZS;
        private QySDK.FNetFindDeviceCallback find_DeviceQY;
        private ZsSDK.VZDEV_SERIAL_RECV_DATA_CALLBACK zsSerialCallback;
        private XltUnifiedSdk xltClient;
        private VzLPRSDK.VzLPRRecvSerialCallback sjSerialCallback;
        private VzLPRSDK.VzLPRCommonNotifyCallback sjCommonNotifyCallback;
        /// <summary>
        /// Online flag per native handle. SjCommonNotifyCallback writes it from SDK notifications,
        /// and it is cleared at the start of each broadcast search.
        /// </summary>
        private readonly ConcurrentDictionary<long, bool> sjOnlineMap = new ConcurrentDictionary<long, bool>();
        /// <summary>
        /// Fields copied from a broadcast search reply. ModifySjNetworkByUdp sends them back in the
        /// network-change request, so only the address, mask and gateway differ from what the
        /// device reported.
        /// </summary>
        private sealed class SjDiscoveryMeta
        {
            public string CameraId { get; set; }
            public string Type { get; set; }
            public string DnsType { get; set; }
            public string Dns { get; set; }
            public string NodeName { get; set; }
            public string MAType { get; set; }
            public string BuddyIP { get; set; }
        }
        /// <summary>
        /// Discovery details keyed by the device's reported address, compared without regard to
        /// case. Each DiscoverSjCamera run rebuilds the map, so a network change uses data from the
        /// last broadcast search in this session.
        /// </summary>
        private readonly ConcurrentDictionary<string, SjDiscoveryMeta> sjDiscoveryMap = new ConcurrentDictionary<string, SjDiscoveryMeta>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Local ports given to the two SDKs before their setup calls.
        /// </summary>
        private const ushort ZsSdkPort = 6001;
        private const int SjSdkPort = 6002;
        /// <summary>
        /// Set once EnsureZsSdkReady or EnsureSjSdkReady succeeds. FrmMaster_FormClosed runs each
        /// SDK's cleanup only when its flag is set.
        /// </summary>
        private bool zsSdkReady = false;
        private bool sjSdkReady = false;
        private const int SjConnectPollIntervalMs = 100;
        private const int SjConnectPollMaxAttempts = 30;
        private const int SjIpConfirmIntervalMs = 50;
        private const int SjIpConfirmMaxAttempts = 12;
        private const int SjScanMaxDegreeOfParallelism = 4;
        /// <summary>
        /// VerifySjReachable result per discovered address. It is used only to order the final list
        /// with reachable devices first.
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> sjReachabilityMap = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Prepares the form once: the version in the title, hidden encryption buttons, the combo
        /// lists, native init for two SDK families, the callback delegates and the quiet timer. The
        /// other two SDKs that need setup are set up lazily when their search starts.
        /// </summary>
        private void FrmMaster_Load(object sender, EventArgs e)
        {
            // Appends the assembly version to the caption so the running build can be identified
            // on screen.
            this.Text = "停车服务平台配置工具（" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "）";
            tip.Text = "请点击搜索按钮，搜索局域网摄像头!";
            // Hides the encryption and decryption buttons. Their handlers stay unreachable while
            // these layout items are invisible.
            layoutControlItem13.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            layoutControlItem14.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            //初始化列表布局
            DevExpressHelper.InitGridStyle(gridView1);
            // Selecting index 0 raises ddlType_SelectedIndexChanged, which fills deviceTip for the
            // first family.
            ddlType.SelectedIndex = 0;
            ddlLed.Properties.Items.Clear();
            // Adds items in LedArray order. btnSave_Click later indexes LedArray with
            // ddlLed.SelectedIndex, so the combo must keep exactly this order and contents.
            foreach (KeyValueModel model in GlobalData.LedArray)
            {
                ddlLed.Properties.Items.Add(model.Name);
            }
            ddlWay.Properties.Items.Clear();

            // The same rule applies to WayArray: btnSave_Click maps ddlWay.SelectedIndex straight
            // back into it.
            foreach (KeyValueModel model in GlobalData.WayArray)
            {
                ddlWay.Properties.Items.Add(model.Name);
            }
            //初始化搜索摄像头的回掉函数
            this.find_DeviceZS = new ZsSDK.VZLPRC_FIND_DEVICE_CALLBACK_EX(ZsFindDeviceCallBack);
            Control.CheckForIllegalCrossThreadCalls = false;
            // QySDK and HxSDK are initialised here for the life of the form and released in
            // FrmMaster_FormClosed. ZsSDK and VzLPRSDK wait for EnsureZsSdkReady and
            // EnsureSjSdkReady.
            QySDK.Net_Init();
            find_DeviceQY = new QySDK.FNetFindDeviceCallback(QyFindDeviceCallback);
            HxSDK.ICE_IPCSDK_Init();
            this.sjSerialCallback = new VzLPRSDK.VzLPRRecvSerialCallback(SjReceiveSerialBack);
            this.sjCommonNotifyCallback = new VzLPRSDK.VzLPRCommonNotifyCallback(SjCommonNotifyCallback);
            // Ticks every 500 ms for the whole life of the form. SearchQuietTimer_Tick returns at
            // once unless a search is running, so a quiet search ends between 3000 and 3500 ms
            // after its last device.
            searchQuietTimer = new System.Windows.Forms.Timer();
            searchQuietTimer.Interval = 500;
            searchQuietTimer.Tick += SearchQuietTimer_Tick;
            searchQuietTimer.Start();
        }
        /// <summary>
        /// 窗口关闭函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmMaster_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Releases resources in order: the timer, the open device, then each SDK. The device
            // goes first because its handles belong to the SDKs cleaned up afterwards.
            try
            {
                if (searchQuietTimer != null)
                {
                    searchQuietTimer.Stop();
                    searchQuietTimer.Dispose();
                    searchQuietTimer = null;
                }
                CloseDevice();
                // Cleanup runs only for SDKs whose setup succeeded in this session.
                if (zsSdkReady)
                {
                    ZsSDK.VzLPRClient_Cleanup();
                    zsSdkReady = false;
                }
                QySDK.Net_UNinit();
                HxSDK.ICE_IPCSDK_Fini();
                if (sjSdkReady)
                {
                    VzLPRSDK.VzLPRClient_Cleanup();
                    sjSdkReady = false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("关闭程序错误", ex);
            }
            finally
            {
                // Runs even when a cleanup call throws, so the process still exits; the exception
                // is only logged.
                Application.Exit();
            }
        }
        /// <summary>
        /// Releases whatever the last row click opened, choosing the SDK by preCamera. Each handle
        /// is reset after release, so a second call does nothing. preCamera itself is left
        /// unchanged and is reset by btnStart_Click. Any exception is logged and swallowed.
        /// </summary>
        private void CloseDevice()
        {
            try
            {
                //关闭打开摄像头
                if (preCamera == 1)
                {
                    // Stops the serial channel and the preview before closing the device handle
                    // they depend on.
                    if (serialHandle != 0)
                    {
                        ZsSDK.VzLPRClient_SerialStop(serialHandle);
                        serialHandle = 0;
                    }
                    if (playHandle > 0)
                    {
                        ZsSDK.VzLPRClient_StopRealPlay(playHandle);
                        playHandle = 0;
                    }

                    if (deviceHandle != 0)
                    {
                        ZsSDK.VzLPRClient_Close(deviceHandle);
                        deviceHandle = 0;
                    }
                }

                if (preCamera == 2)
                {
                    // Stops, disconnects and removes the camera in that order. qyCamId returns to
                    // -1 so later handlers see no camera.
                    if (qyCamId != -1)
                    {
                        QySDK.Net_StopVideo(qyCamId);
                        QySDK.Net_DisConnCamera(qyCamId);
                        QySDK.Net_DelCamera(qyCamId);
                        qyCamId = -1;
                    }
                }
                if (preCamera == 3)
                {
                    if (playHandle > 0)
                    {
                        // This family stops its stream through hxHandle rather than playHandle;
                        // playHandle only decides whether the stop call is made.
                        HxSDK.ICE_IPCSDK_StopStream(hxHandle);
                        playHandle = 0;
                    }
                    if (hxHandle != IntPtr.Zero)
                    {
                        HxSDK.ICE_IPCSDK_Close(hxHandle);
                    }
                    hxHandle = IntPtr.Zero;
                }
                // Family 4 may hold two things at once: a ZsSDK preview opened as the fallback
                // route in gridView1_RowClick, and the xltClient wrapper, which is disposed and
                // cleared.
                if (preCamera == 4)
                {
                    if (playHandle > 0)
                    {
                        ZsSDK.VzLPRClient_StopRealPlay(playHandle);
                        playHandle = 0;
                    }
                    if (deviceHandle != 0)
                    {
                        ZsSDK.VzLPRClient_Close(deviceHandle);
                        deviceHandle = 0;
                    }
                    if (xltClient != null)
                    {
                        xltClient.Dispose();
                        xltClient = null;
                    }
                }
                // Same release order as family 1, but through VzLPRSDK.
                if (preCamera == 5)
                {
                    if (serialHandle != 0)
                    {
                        VzLPRSDK.VzLPRClient_SerialStop(serialHandle);
                        serialHandle = 0;
                    }
                    if (playHandle > 0)
                    {
                        VzLPRSDK.VzLPRClient_StopRealPlay(playHandle);
                        playHandle = 0;
                    }
                    if (deviceHandle != 0)
                    {
                        VzLPRSDK.VzLPRClient_Close(deviceHandle);
                        deviceHandle = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("关闭程序错误", ex);
            }

        }

        #region 相机搜索
        /// <summary>
        /// 开始搜索摄像头
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            // Starting a search opens a new generation, so anything still queued from an earlier
            // search is discarded. activeSearchToken gives the native callbacks the same value.
            tcpDiscoverToken++;
            activeSearchToken = tcpDiscoverToken;
            // The open camera is released first, since a cleared selection would make the next row
            // click skip CloseDevice. The device buttons then refuse to act until a row is clicked
            // again.
            CloseDevice();
            // With preCamera at 0, the device buttons show the select-a-device prompt until a row
            // is clicked.
            preCamera = 0;
            cameraIndex = ddlType.SelectedIndex;
            btnStop.Enabled = true;
            btnStart.Enabled = false;
            ddlType.Enabled = false;
            // Uses a new list instance for each search; the grid stays unbound until the first
            // results arrive.
            cameraArray = new List<CameraModel>();
            gridList.DataSource = null; 
            //搜索臻识相机
            if (cameraIndex == 0)
            {
                // If SDK setup fails, the controls are restored at once; the failure text is
                // already in the status bar.
                if (!EnsureZsSdkReady())
                {
                    isFind = false;
                    ddlType.Enabled = true;
                    btnStop.Enabled = false;
                    btnStart.Enabled = true;
                    return;
                }
                zsFoundCount = 0;
                zsLastProgressTick = Environment.TickCount;
                zsLastFoundTick = Environment.TickCount;
                tip.Text = "臻识扫描中...";
                // Stops any earlier device search before starting a new one with the stored
                // callback delegate. The code treats a return of 0 as a successful start.
                ZsSDK.VZLPRClient_StopFindDevice();
                int startRet = ZsSDK.VZLPRClient_StartFindDeviceEx(find_DeviceZS, IntPtr.Zero);
                if (startRet == 0)
                {
                    isFind = true;
                }
                else
                {
                    isFind = false;
                    ddlType.Enabled = true;
                    btnStop.Enabled = false;
                    btnStart.Enabled = true;
                    tip.Text = string.Format("臻识搜索启动失败，ret={0}", startRet);
                }
            }
            else if (cameraIndex == 1) //搜索芊熠的摄像头
            {
                // This family has no completion event. The counters and stamps are reset here, and
                // SearchQuietTimer_Tick ends the search once no device has arrived for
                // SearchQuietTimeoutMs.
                qyFoundCount = 0;
                qyLastProgressTick = Environment.TickCount;
                qyLastFoundTick = Environment.TickCount;
                tip.Text = "芊熠扫描中...";
                isFind = true;
                // Runs Net_FindDevice on a thread-pool thread so the UI stays responsive; devices
                // arrive through QyFindDeviceCallback.
                Task.Run(() =>
                {
                    QySDK.Net_FindDevice(find_DeviceQY, IntPtr.Zero);
                }).ConfigureAwait(false);
            }
            else if (cameraIndex == 2) //搜索华夏的摄像头
            {
                // This search runs synchronously on the UI thread and writes its text result into
                // a 4096-character buffer. An empty or blank result ends the search with a message
                // box.
                StringBuilder returnStr = new StringBuilder(4096);
                HxSDK.ICE_IPCSDK_SearchDev(returnStr);
                if (string.IsNullOrWhiteSpace(returnStr.ToString()))
                {
                    isFind = false;
                    ddlType.Enabled = true;
                    btnStop.Enabled = false;
                    btnStart.Enabled = true;
                    DevExpress.XtraEditors.XtraMessageBox.Show("未找到设备", "提示", System.Windows.Forms.MessageBoxButtons.OK);
                    return;
                }
                // Each CRLF-separated line describes one device. Lines are split on single spaces
                // and the second field is taken as the address, so a line with fewer than two
                // fields throws here.
                string[] devices = returnStr.ToString().Replace("\r\n", "@").Split('@');
                foreach (string str in devices)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        string[] item = str.Split(' ');
                        CameraModel model = new CameraModel();
                        model.SerialNo = "";
                        // Example: the line "A B C" yields Ip "B". Gateway, mask and serial are
                        // placeholders at this point; gridView1_RowClick reads the real values
                        // from the device.
                        model.Ip = item[1];
                        model.Gate = "未知";
                        model.Port = 80;
                        model.Type = "华夏";
                        model.ZsSnL = 0;
                        model.ZsSnH = 0;
                        model.NetMask = "未知";
                        cameraArray.Add(model);
                    }
                }
                // The list is complete in one pass, so the grid is bound once and the controls are
                // restored immediately. This branch never sets isFind.
                gridList.DataSource = cameraArray;
                gridView1.RefreshData();
                tip.Text = string.Format("华夏搜索完成，共{0}台", cameraArray.Count);
                ddlType.Enabled = true;
                btnStop.Enabled = false;
                btnStart.Enabled = true;
            }
            else if (cameraIndex == 3) //搜索信路通的摄像头
            {
                // Both worker searches capture the current token and report results only if it is
                // unchanged when they finish.
                stopTcpDiscover = false;
                isFind = true;
                int token = tcpDiscoverToken;
                Task.Run(() => DiscoverXltCameraBySdk(token)).ConfigureAwait(false);
            }
            else if (cameraIndex == 4) //搜索视捷的摄像头
            {
                // VzLPRSDK must be set up before DiscoverSjCamera runs, because the reachability
                // check after the broadcast opens devices through it.
                if (!EnsureSjSdkReady())
                {
                    isFind = false;
                    ddlType.Enabled = true;
                    btnStop.Enabled = false;
                    btnStart.Enabled = true;
                    return;
                }
                stopTcpDiscover = false;
                isFind = true;
                int token = tcpDiscoverToken;
                Task.Run(() => DiscoverSjCamera(token)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Runs the ZsSDK port setting and setup once per session; later calls return true straight
        /// away. A failure leaves zsSdkReady false, so the next search tries again, and puts the
        /// return code in the status bar.
        /// </summary>
        private bool EnsureZsSdkReady()
        {
            if (zsSdkReady)
            {
                return true;
            }
            int portRet = 0;
            try
            {
                portRet = ZsSDK.VzLPRClient_SetServerPort(ZsSdkPort);
            }
            catch (EntryPointNotFoundException)
            {
                // A DLL without the port-setting export is treated as success, and setup continues
                // without that step.
                portRet = 0;
            }
            if (portRet != 0)
            {
                tip.Text = string.Format("臻识SDK端口设置失败，ret={0}", portRet);
                return false;
            }
            int setupRet = ZsSDK.VzLPRClient_Setup();
            if (setupRet != 0)
            {
                tip.Text = string.Format("臻识SDK初始化失败，ret={0}", setupRet);
                return false;
            }
            zsSdkReady = true;
            return true;
        }

        /// <summary>
        /// Works like EnsureZsSdkReady, in the order listen address, port, setup, then the common
        /// notification callback. Only the callback registration may fail silently; any earlier
        /// failing step returns false with its code in the status bar.
        /// </summary>
        private bool EnsureSjSdkReady()
        {
            if (sjSdkReady)
            {
                return true;
            }
            // Uses the first non-loopback IPv4 address of this host as the SDK's listening
            // address.
            var localIp = GetActiveLocalIPv4();
            int ipRet = 0;
            try
            {
                ipRet = VzLPRSDK.VzLPRClient_SetServerIP(localIp);
            }
            catch (EntryPointNotFoundException)
            {
                ipRet = 0;
            }
            if (ipRet != 0)
            {
                tip.Text = string.Format("视捷SDK监听IP设置失败，ret={0}", ipRet);
                return false;
            }
            int portRet = VzLPRSDK.VzLPRClient_SetServerPort(SjSdkPort);
            if (portRet != 0)
            {
                tip.Text = string.Format("视捷SDK端口设置失败，ret={0}", portRet);
                return false;
            }
            int setupRet = VzLPRSDK.VzLPRClient_Setup();
            if (setupRet != 0)
            {
                tip.Text = string.Format("视捷SDK初始化失败，ret={0}", setupRet);
                return false;
            }
            // Any exception from registering the notification callback is ignored, so setup still
            // counts as done.
            try
            {
                VzLPRSDK.VZLPRClient_SetCommonNotifyCallBack(sjCommonNotifyCallback, IntPtr.Zero);
            }
            catch
            {
            }
            sjSdkReady = true;
            return true;
        }
        /// <summary>
        /// Looks up the host's own addresses by name and returns the first IPv4 address outside the
        /// loopback range. If none exists or the lookup throws, it returns the all-zero address, so
        /// the caller still gets a parseable value.
        /// </summary>
        private string GetActiveLocalIPv4()
        {
            try
            {
                var host = Dns.GetHostEntry(Dns.GetHostName());
                var current = host.AddressList.FirstOrDefault(o => o.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !o.ToString().StartsWith("127."));
                return current == null ? "0.0.0.0" : current.ToString();
            }
            catch
            {
                return "0.0.0.0";
            }
        }
        /// <summary>
        /// Ends the callback-driven searches (indexes 0 and 1) once SearchQuietTimeoutMs has passed
        /// since the last found device. Example: the last device arrives at tick 10000; the tick at
        /// 12500 sees 2500 ms and waits, and the tick at 13000 sees 3000 ms and finishes. For
        /// indexes 2 to 4 neither branch below matches, so those searches end through their own
        /// code.
        /// </summary>
        private void SearchQuietTimer_Tick(object sender, EventArgs e)
        {
            if (!isFind)
            {
                return;
            }
            int now = Environment.TickCount;
            // Each stamp is reset when its search starts, so a search that finds nothing still
            // ends after the quiet period.
            int lastFound = cameraIndex == 0 ? zsLastFoundTick : qyLastFoundTick;
            if (!IsTickElapsed(now, lastFound, SearchQuietTimeoutMs))
            {
                return;
            }
            // Only family 0 has a native search to stop here. Family 1 simply stops accepting
            // callbacks once isFind is false.
            if (cameraIndex == 0)
            {
                ZsSDK.VZLPRClient_StopFindDevice();
                isFind = false;
                ddlType.Enabled = true;
                btnStop.Enabled = false;
                btnStart.Enabled = true;
                tip.Text = string.Format("臻识搜索完成，共{0}台", zsFoundCount);
                return;
            }
            if (cameraIndex == 1)
            {
                isFind = false;
                ddlType.Enabled = true;
                btnStop.Enabled = false;
                btnStart.Enabled = true;
                tip.Text = string.Format("芊熠搜索完成，共{0}台", qyFoundCount);
            }
        }

        /// <summary>
        /// 停止搜索摄像头
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            // Restores the controls, then moves the token on so every queued UI update and worker
            // result from the running search is dropped.
            ddlType.Enabled = true;
            btnStop.Enabled = false;
            btnStart.Enabled = true;
            tcpDiscoverToken++;
            activeSearchToken = tcpDiscoverToken;
            if (cameraIndex == 0)
            {
                ZsSDK.VZLPRClient_StopFindDevice();
            }
            else if (cameraIndex == 3 || cameraIndex == 4)
            {
                // The worker loops poll this flag between steps, so a stop takes effect after the
                // current probe or receive finishes.
                stopTcpDiscover = true;
            }
            if (isFind)
            {
                isFind = false;
            }
            // The status text shows how many devices had been listed before the stop.
            if (cameraIndex == 0)
            {
                tip.Text = string.Format("臻识搜索已停止，累计{0}台", zsFoundCount);
            }
            else if (cameraIndex == 1)
            {
                tip.Text = string.Format("芊熠搜索已停止，累计{0}台", qyFoundCount);
            }
            else if (cameraIndex == 3)
            {
                tip.Text = string.Format("信路通SDK搜索已停止，累计{0}台", cameraArray.Count);
            }
            else if (cameraIndex == 4)
            {
                tip.Text = string.Format("视捷SDK搜索已停止，累计{0}台", cameraArray.Count);
            }
        }
        /// <summary>
        /// Compares tick counts through unsigned subtraction, so a wrap of Environment.TickCount
        /// still gives the right gap in the default unchecked context. Example: last = 2147482647
        /// and now = -2147481648 after the wrap; now - last wraps to 3001, so a 3000 ms interval
        /// counts as elapsed.
        /// </summary>
        private static bool IsTickElapsed(int nowTick, int lastTick, int intervalMs)
        {
            return (uint)(nowTick - lastTick) >= (uint)intervalMs;
        }

        /// <summary>
        /// Probes host numbers 1 to 254 under this machine's first three address octets, one at a
        /// time over TCP with XltUnifiedSdk, and builds a private result list. The list is
        /// published to the grid only if no newer search or stop has happened. Runs on a worker
        /// thread, so every control access goes through BeginInvoke.
        /// </summary>
        private void DiscoverTcpCamera(string cameraType, int token)
        {
            // Fixed prefix kept when the host address cannot be found or does not split into four
            // parts.
            string subnetPrefix = "192.168.1.";
            List<CameraModel> localResults = new List<CameraModel>();
            Stopwatch refreshWatch = Stopwatch.StartNew();
            try
            {
                var host = Dns.GetHostEntry(Dns.GetHostName());
                var current = host.AddressList.FirstOrDefault(o => o.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !o.ToString().StartsWith("127."));
                if (current != null)
                {
                    // The first three octets of the host's address become the scan prefix; the
                    // loop counter replaces the last one.
                    var parts = current.ToString().Split('.');
                    if (parts.Length == 4)
                    {
                        subnetPrefix = parts[0] + "." + parts[1] + "." + parts[2] + ".";
                    }
                }
            }
            catch
            {
            }
            // Checked before each probe, so a stop, a new search or isFind going false ends the
            // scan after the address in progress.
            for (int i = 1; i < 255; i++)
            {
                if (token != tcpDiscoverToken || stopTcpDiscover || !isFind)
                {
                    break;
                }
                string targetIp = subnetPrefix + i;
                // Posts progress text at most every 300 ms. The values are copied into locals
                // before BeginInvoke, so the delegate does not see later loop values.
                if (refreshWatch.ElapsedMilliseconds >= 300)
                {
                    refreshWatch.Restart();
                    string progressText = string.Format("{0}扫描中：{1}，已发现{2}台", cameraType, targetIp, localResults.Count);
                    if (IsHandleCreated)
                    {
                        BeginInvoke(new Action(() =>
                        {
                            if (token != tcpDiscoverToken || stopTcpDiscover || !isFind)
                            {
                                return;
                            }
                            tip.Text = progressText;
                        }));
                    }
                }
                try
                {
                    // Creates a new SDK instance for each address and disposes it right after. An
                    // empty reply or any exception skips the address.
                    using (XltUnifiedSdk sdk = new XltUnifiedSdk())
                    {
                        string data = sdk.GetDevBasicInfoByTcp(targetIp);
                        if (string.IsNullOrWhiteSpace(data))
                        {
                            continue;
                        }
                        // Reads reply fields with GetInfoValue. A missing IP keeps the probed
                        // address, and the port is fixed at 9910.
                        CameraModel model = new CameraModel
                        {
                            Type = cameraType,
                            Ip = GetInfoValue(data, "IP", targetIp),
                            Gate = GetInfoValue(data, "Gateway", "未知"),
                            NetMask = GetInfoValue(data, "Mask", "未知"),
                            SerialNo = GetInfoValue(data, "SN", ""),
                            Port = 9910
                        };
                        localResults.Add(model);
                    }
                }
                catch
                {
                }
            }
            // Publishes results only for the current generation. Inside the delegate the token is
            // checked again, because a stop may have been queued between BeginInvoke and its run;
            // in that case the list is still shown, with the stop text.
            if (IsHandleCreated && token == tcpDiscoverToken)
            {
                BeginInvoke(new Action(() =>
                {
                    cameraArray = localResults;
                    gridList.DataSource = cameraArray;
                    gridView1.RefreshData();
                    if (token != tcpDiscoverToken || stopTcpDiscover)
                    {
                        tip.Text = cameraType + "搜索已停止";
                        return;
                    }
                    tip.Text = string.Format("{0}搜索完成，共{1}台", cameraType, cameraArray.Count);
                }));
            }
        }

        /// <summary>
        /// Runs on a worker thread. It posts a progress message, calls the SDK's own search once,
        /// removes duplicates, and hands the list to the UI thread, which also ends the search if
        /// it is still current. Any exception is logged and leaves an empty list.
        /// </summary>
        private void DiscoverXltCameraBySdk(int token)
        {
            List<CameraModel> dedupResults = new List<CameraModel>();
            try
            {
                if (IsHandleCreated)
                {
                    BeginInvoke(new Action(() =>
                    {
                        if (token != tcpDiscoverToken || stopTcpDiscover || !isFind)
                        {
                            return;
                        }
                        tip.Text = "信路通SDK搜索中...";
                    }));
                }
                var allDevices = XltUnifiedSdk.SearchDevicesBySdk();
                // Keeps the first device per address, ignoring case, then sorts by address as
                // text. For example, an address ending in .10 comes before one ending in .9.
                dedupResults = allDevices.GroupBy(o => o.Ip, StringComparer.OrdinalIgnoreCase)
                    .Select(g => g.First())
                    .OrderBy(o => o.Ip)
                    .ToList();
            }
            catch (Exception ex)
            {
                LogHelper.Error("信路通SDK搜索失败", ex);
            }
            // If a stop lands between queueing and running, the list is still shown, but the stop
            // text stays and the controls remain as btnStop_Click left them.
            if (IsHandleCreated && token == tcpDiscoverToken)
            {
                BeginInvoke(new Action(() =>
                {
                    cameraArray = dedupResults;
                    gridList.DataSource = cameraArray;
                    gridView1.RefreshData();
                    if (token != tcpDiscoverToken || stopTcpDiscover)
                    {
                        tip.Text = "信路通SDK搜索已停止";
                        return;
                    }
                    isFind = false;
                    ddlType.Enabled = true;
                    btnStop.Enabled = false;
                    btnStart.Enabled = true;
                    tip.Text = string.Format("信路通SDK搜索完成，共{0}台", cameraArray.Count);
                }));
            }
        }

        /// <summary>
        /// Broadcasts a search request over UDP and gathers matching replies for 2000 ms. It then
        /// opens each found device once to test that VzLPRSDK can connect, and publishes the list
        /// with reachable devices first. Runs on a worker thread; the three shared maps are cleared
        /// first so nothing from an earlier search remains.
        /// </summary>
        private void DiscoverSjCamera(int token)
        {
            List<CameraModel> localResults = new List<CameraModel>();
            Dictionary<string, CameraModel> foundMap = new Dictionary<string, CameraModel>(StringComparer.OrdinalIgnoreCase);
            // A fresh GUID marks this request. Only replies that echo it are accepted, which
            // filters out answers to other requests and older searches.
            string assistId = Guid.NewGuid().ToString();
            int startTick = Environment.TickCount;
            sjOnlineMap.Clear();
            sjDiscoveryMap.Clear();
            sjReachabilityMap.Clear();
            try
            {
                using (System.Net.Sockets.UdpClient udpClient = new System.Net.Sockets.UdpClient())
                {
                    udpClient.EnableBroadcast = true;
                    // Short socket timeouts make Receive give up about every 200 ms, so the stop
                    // and token checks in the loop run even when no device answers.
                    udpClient.Client.ReceiveTimeout = 200;
                    udpClient.Client.SendTimeout = 200;
                    // The JSON search request; it is sent as the body of a BuildSjUdpFrame frame.
                    string payload = "{\"cmd\":\"ipcamSearchBC\",\"content\":{\"assistID\":\"" + assistId + "\"}}";
                    byte[] frame = BuildSjUdpFrame(payload);
                    // Takes the target from the SjBroadcastAddress app setting, falling back to
                    // the limited broadcast address; the port is fixed at 8301.
                    System.Net.IPEndPoint broadcast = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(System.Configuration.ConfigurationManager.AppSettings["SjBroadcastAddress"] ?? "255.255.255.255"), 8301);
                    udpClient.Send(frame, frame.Length, broadcast);
                    // Uses unsigned elapsed time, so a TickCount wrap during the window neither
                    // ends it early nor extends it.
                    while (unchecked((uint)(Environment.TickCount - startTick)) < 2000u)
                    {
                        if (token != tcpDiscoverToken || stopTcpDiscover || !isFind)
                        {
                            break;
                        }
                        // Each receive timeout raises SocketException, which is swallowed so the
                        // loop just rechecks the clock and flags.
                        try
                        {
                            System.Net.IPEndPoint remote = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
                            byte[] data = udpClient.Receive(ref remote);
                            string body = ParseSjUdpFrame(data);
                            if (string.IsNullOrWhiteSpace(body))
                            {
                                continue;
                            }
                            // A reply must parse as a frame, name the search command and contain
                            // this search's assistID; anything else is skipped.
                            if (!body.Contains("\"cmd\"") || !body.Contains("ipcamSearchBC"))
                            {
                                continue;
                            }
                            if (!body.Contains(assistId))
                            {
                                continue;
                            }
                            // The device's own reported address is the key, so a reply without it
                            // cannot be listed.
                            string localIp = ExtractJsonValue(body, "localIP");
                            if (string.IsNullOrWhiteSpace(localIp))
                            {
                                continue;
                            }
                            // The gateway key is read as spelled "gatway", the same spelling
                            // ModifySjNetworkByUdp uses when sending the change request.
                            CameraModel model = new CameraModel
                            {
                                Type = "视捷",
                                Ip = localIp,
                                Gate = ExtractJsonValue(body, "gatway", "未知"),
                                NetMask = ExtractJsonValue(body, "netmask", "未知"),
                                SerialNo = ExtractJsonValue(body, "cameraID"),
                                Port = 80
                            };
                            // A later reply from the same address replaces the earlier entry in
                            // both maps, so each address is listed once.
                            foundMap[localIp] = model;
                            sjDiscoveryMap[localIp] = new SjDiscoveryMeta
                            {
                                CameraId = ExtractJsonValue(body, "cameraID"),
                                Type = ExtractJsonValue(body, "type", "1"),
                                DnsType = ExtractJsonValue(body, "dnsType", "1"),
                                Dns = ExtractJsonValue(body, "dns", "114.114.114.114"),
                                NodeName = ExtractJsonValue(body, "nodeName", "camera"),
                                MAType = ExtractJsonValue(body, "MAType", "0"),
                                BuddyIP = ExtractJsonValue(body, "buddyIP", "0.0.0.0")
                            };
                            if (IsHandleCreated)
                            {
                                // Copies the count before BeginInvoke because foundMap keeps
                                // changing on this thread.
                                int foundCount = foundMap.Count;
                                BeginInvoke(new Action(() =>
                                {
                                    if (token != tcpDiscoverToken || stopTcpDiscover || !isFind)
                                    {
                                        return;
                                    }
                                    tip.Text = string.Format("视捷SDK广播搜索中，已发现{0}台", foundCount);
                                }));
                            }
                        }
                        catch (System.Net.Sockets.SocketException)
                        {
                        }
                    }
                }
            }
            catch
            {
            }
            // Orders found devices by address text before the checks, so progress runs in that
            // order.
            localResults = foundMap.Values.OrderBy(o => o.Ip).ToList();
            int verifyOkCount = 0;
            for (int i = 0; i < localResults.Count; i++)
            {
                if (token != tcpDiscoverToken || stopTcpDiscover || !isFind)
                {
                    break;
                }
                CameraModel testModel = localResults[i];
                // Each check can take up to about 800 ms plus open and close time, and the checks
                // run one after another.
                bool ok = VerifySjReachable(testModel.Ip);
                sjReachabilityMap[testModel.Ip] = ok;
                if (ok)
                {
                    verifyOkCount++;
                }
                if (IsHandleCreated)
                {
                    // Copies the loop index so the posted text shows the position this iteration
                    // reached. verifyOkCount is captured as a variable and may already be higher
                    // when the text is drawn.
                    int verifyIndex = i + 1;
                    BeginInvoke(new Action(() =>
                    {
                        if (token != tcpDiscoverToken || stopTcpDiscover || !isFind)
                        {
                            return;
                        }
                        tip.Text = string.Format("视捷SDK连通性校验中：{0}/{1}，可连接{2}台", verifyIndex, localResults.Count, verifyOkCount);
                    }));
                }
            }
            // Final order: reachable devices first, then by address text. An address the loop
            // never reached because of a stop counts as unreachable.
            localResults = localResults.OrderByDescending(o =>
                {
                    bool ok;
                    return sjReachabilityMap.TryGetValue(o.Ip, out ok) && ok;
                })
                .ThenBy(o => o.Ip)
                .ToList();
            // Same publishing rule as the other worker searches. The completion text reports both
            // the total and the reachable count.
            if (IsHandleCreated && token == tcpDiscoverToken)
            {
                BeginInvoke(new Action(() =>
                {
                    cameraArray = localResults;
                    gridList.DataSource = cameraArray;
                    gridView1.RefreshData();
                    if (token != tcpDiscoverToken || stopTcpDiscover)
                    {
                        tip.Text = "视捷SDK搜索已停止";
                        return;
                    }
                    isFind = false;
                    ddlType.Enabled = true;
                    btnStop.Enabled = false;
                    btnStart.Enabled = true;
                    tip.Text = string.Format("视捷SDK搜索完成，共{0}台，可连接{1}台", cameraArray.Count, verifyOkCount);
                }));
            }
        }
        /// <summary>
        /// Opens the device with VzLPRSDK without credentials, polls its connection state up to 10
        /// times 80 ms apart, and closes the handle again whatever the result. A handle of 0 or
        /// below, an exception, or no connected state within the polls counts as unreachable.
        /// </summary>
        private bool VerifySjReachable(string ip)
        {
            try
            {
                int handle = VzLPRSDK.VzLPRClient_OpenEx(ip, 0, "", "", 0);
                if (handle <= 0)
                {
                    return false;
                }
                byte status = 0;
                bool ok = false;
                for (int i = 0; i < 10; i++)
                {
                    int ret = VzLPRSDK.VzLPRClient_IsConnected(handle, out status);
                    if (ret == 0 && status == (byte)VzLPRSDK.VZ_LPRC_CONN_STATUS.VZ_LPRC_CONN_STATUS_CONNECT)
                    {
                        ok = true;
                        break;
                    }
                    Thread.Sleep(80);
                }
                VzLPRSDK.VzLPRClient_Close(handle);
                return ok;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Frames UTF-8 JSON text for the UDP protocol: one marker byte 0x04, the payload length as
        /// two bytes high byte first, then the payload. Example: a 300-byte payload gives 0x04 0x01
        /// 0x2C followed by the 300 bytes, 303 bytes in all. The two length bytes can hold at most
        /// 65535.
        /// </summary>
        private static byte[] BuildSjUdpFrame(string json)
        {
            byte[] payload = Encoding.UTF8.GetBytes(json);
            byte[] frame = new byte[3 + payload.Length];
            frame[0] = 0x04;
            frame[1] = (byte)((payload.Length >> 8) & 0xFF);
            frame[2] = (byte)(payload.Length & 0xFF);
            Buffer.BlockCopy(payload, 0, frame, 3, payload.Length);
            return frame;
        }
        /// <summary>
        /// Reverses BuildSjUdpFrame. It returns an empty string for null, fewer than 3 bytes, a
        /// wrong marker, a zero length, or a length that runs past the data. Bytes after the
        /// declared length are ignored. Example: 0x04 0x00 0x02 0x7B 0x7D 0x00 decodes the two
        /// bytes to "{}" and drops the last one.
        /// </summary>
        private static string ParseSjUdpFrame(byte[] data)
        {
            if (data == null || data.Length < 3 || data[0] != 0x04)
            {
                return string.Empty;
            }
            int len = (data[1] << 8) | data[2];
            if (len <= 0 || len + 3 > data.Length)
            {
                return string.Empty;
            }
            return Encoding.UTF8.GetString(data, 3, len);
        }
        /// <summary>
        /// Reads one value from JSON text with a regular expression instead of a parser. It finds
        /// the first occurrence of the key anywhere in the text, matched without regard to case,
        /// followed by either a quoted string or an unquoted token. Returns defaultValue for blank
        /// input, no match or a blank value.
        /// </summary>
        private string ExtractJsonValue(string source, string key, string defaultValue = "")
        {
            if (string.IsNullOrWhiteSpace(source))
            {
                return defaultValue;
            }
            // Example: for key result, the text {"result":-1} fills group n with "-1"; for key
            // cmd, {"cmd":"x"} fills group q with "x". A quoted value ends at its first quote, so
            // it cannot contain an escaped quote.
            string pattern = "\"" + Regex.Escape(key) + "\"\\s*:\\s*(\"(?<q>[^\"]*)\"|(?<n>[^,}\\s]+))";
            Match match = Regex.Match(source, pattern, RegexOptions.IgnoreCase);
            if (!match.Success || match.Groups.Count < 2)
            {
                return defaultValue;
            }
            // Empty quotes give an empty q group, which the blank check then turns into
            // defaultValue.
            string value = match.Groups["q"].Success ? match.Groups["q"].Value : match.Groups["n"].Value;
            return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
        }
        /// <summary>
        /// Returns the device id for this family: the cameraID from the last broadcast search if
        /// one is stored for the model's address, otherwise the model's SerialNo, trimmed in both
        /// cases.
        /// </summary>
        private string GetSjCameraId(CameraModel model)
        {
            if (model == null)
            {
                return string.Empty;
            }
            SjDiscoveryMeta meta;
            if (!string.IsNullOrWhiteSpace(model.Ip) && sjDiscoveryMap.TryGetValue(model.Ip, out meta) && !string.IsNullOrWhiteSpace(meta.CameraId))
            {
                return meta.CameraId.Trim();
            }
            return (model.SerialNo ?? string.Empty).Trim();
        }
        /// <summary>
        /// Changes a device's network settings over the same UDP broadcast protocol as the search.
        /// The request carries a new assistID, the cameraID, the new values and the other discovery
        /// fields. It succeeds only when a reply echoing both the command and that assistID arrives
        /// within 3000 ms without a failure marker.
        /// </summary>
        private bool ModifySjNetworkByUdp(CameraModel model, string newIp, string newNetMask, string newGateway, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (model == null)
            {
                errorMessage = "当前设备为空";
                return false;
            }
            string cameraId = GetSjCameraId(model);
            if (string.IsNullOrWhiteSpace(cameraId))
            {
                errorMessage = "未获取到cameraID，请先重搜设备";
                return false;
            }
            SjDiscoveryMeta meta;
            // Without stored discovery data, every optional field falls back to the default
            // written into the payload below.
            if (!sjDiscoveryMap.TryGetValue(model.Ip, out meta))
            {
                meta = new SjDiscoveryMeta();
            }
            string assistId = Guid.NewGuid().ToString();
            // Joins the values into the JSON as plain text; each blank stored field is replaced by
            // its default before sending.
            string payload = "{\"cmd\":\"networkConfigBC\",\"content\":{\"assistID\":\"" + assistId + "\",\"cameraID\":\"" + cameraId + "\",\"type\":\"" + (string.IsNullOrWhiteSpace(meta.Type) ? "1" : meta.Type) + "\",\"localIP\":\"" + newIp + "\",\"netmask\":\"" + newNetMask + "\",\"gatway\":\"" + newGateway + "\",\"dnsType\":\"" + (string.IsNullOrWhiteSpace(meta.DnsType) ? "1" : meta.DnsType) + "\",\"dns\":\"" + (string.IsNullOrWhiteSpace(meta.Dns) ? "114.114.114.114" : meta.Dns) + "\",\"nodeName\":\"" + (string.IsNullOrWhiteSpace(meta.NodeName) ? "camera" : meta.NodeName) + "\",\"MAType\":\"" + (string.IsNullOrWhiteSpace(meta.MAType) ? "0" : meta.MAType) + "\",\"buddyIP\":\"" + (string.IsNullOrWhiteSpace(meta.BuddyIP) ? "0.0.0.0" : meta.BuddyIP) + "\"}}";
            byte[] frame = BuildSjUdpFrame(payload);
            try
            {
                using (System.Net.Sockets.UdpClient udpClient = new System.Net.Sockets.UdpClient())
                {
                    udpClient.EnableBroadcast = true;
                    udpClient.Client.ReceiveTimeout = 400;
                    udpClient.Client.SendTimeout = 400;
                    System.Net.IPEndPoint broadcast = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(System.Configuration.ConfigurationManager.AppSettings["SjBroadcastAddress"] ?? "255.255.255.255"), 8301);
                    udpClient.Send(frame, frame.Length, broadcast);
                    int startTick = Environment.TickCount;
                    // Receive timeouts of 400 ms keep the loop returning to the clock check.
                    // Replies that are not about this request are skipped.
                    while (unchecked((uint)(Environment.TickCount - startTick)) < 3000u)
                    {
                        try
                        {
                            System.Net.IPEndPoint remote = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
                            byte[] response = udpClient.Receive(ref remote);
                            string body = ParseSjUdpFrame(response);
                            if (string.IsNullOrWhiteSpace(body))
                            {
                                continue;
                            }
                            if (!body.Contains("networkConfigBC") || !body.Contains(assistId))
                            {
                                continue;
                            }
                            string result = ExtractJsonValue(body, "result", "0");
                            string ret = ExtractJsonValue(body, "ret", "0");
                            // A result or ret of -1, or the word fail anywhere in the reply,
                            // counts as failure. A matching reply without those fields counts as
                            // success, because both fields default to "0".
                            if (result == "-1" || ret == "-1" || body.IndexOf("fail", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                errorMessage = "设备返回失败";
                                return false;
                            }
                            return true;
                        }
                        catch (System.Net.Sockets.SocketException)
                        {
                        }
                    }
                }
                // Reached when 3000 ms pass without a matching reply.
                errorMessage = "未收到设备应答";
                return false;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads a value written as key=[value] from the text reply of the TCP probe. It takes the
        /// shortest bracket content after the first occurrence of the key. Example: "SN=[AB12]
        /// IP=[...]" with key SN gives "AB12"; no match or a blank value gives defaultValue. The
        /// key is placed into the pattern unescaped.
        /// </summary>
        private string GetInfoValue(string source, string key, string defaultValue)
        {
            Match m = Regex.Match(source, key + "=\\[(.*?)\\]");
            if (!m.Success || m.Groups.Count < 2)
            {
                return defaultValue;
            }
            string value = m.Groups[1].Value;
            return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
        }

        /// <summary>
        /// Formats up to length bytes as upper-case hex pairs separated by spaces, clamped to the
        /// array size. Example: bytes 0x01 and 0xAB with length 5 give "01 AB". Null, or a length
        /// of 0 or below, gives an empty string.
        /// </summary>
        private string ToHexString(byte[] data, int length)
        {
            if (data == null || length <= 0)
            {
                return string.Empty;
            }
            int realLength = Math.Min(length, data.Length);
            StringBuilder builder = new StringBuilder(realLength * 3);
            for (int i = 0; i < realLength; i++)
            {
                if (i > 0)
                {
                    builder.Append(' ');
                }
                builder.Append(data[i].ToString("X2"));
            }
            return builder.ToString();
        }
        /// <summary>
        /// Sends one RS-485 packet through VzLPRSDK on the open serial channel. The array is pinned
        /// so the garbage collector cannot move it while native code reads from the pointer, and
        /// the pin is released in finally. Returns true only when the SDK returns 0.
        /// </summary>
        private bool SjSendSerialPacket(byte[] payload, int length)
        {
            if (payload == null || length <= 0 || serialHandle <= 0)
            {
                return false;
            }
            GCHandle handle = GCHandle.Alloc(payload, GCHandleType.Pinned);
            try
            {
                IntPtr dataPtr = handle.AddrOfPinnedObject();
                int ret = VzLPRSDK.VzLPRClient_SerialSend(serialHandle, dataPtr, (uint)length);
                return ret == 0;
            }
            finally
            {
                if (handle.IsAllocated)
                {
                    handle.Free();
                }
            }
        }
        /// <summary>
        /// Drives a gate output on a VzLPRSDK device and explains the outcome in reason, for the
        /// status bar or a message box. The connection poll (up to 6 tries, 80 ms apart) only adds
        /// its result to the reason text; the output call is made either way.
        /// </summary>
        private bool TrySjGateControl(uint channel, out string reason)
        {
            reason = string.Empty;
            if (deviceHandle <= 0)
            {
                reason = "设备句柄无效";
                return false;
            }
            byte connStatus = 0;
            bool connected = false;
            int connRet = -1;
            for (int i = 0; i < 6; i++)
            {
                int ret = VzLPRSDK.VzLPRClient_IsConnected(deviceHandle, out connStatus);
                connRet = ret;
                if (ret == 0 && connStatus == (byte)VzLPRSDK.VZ_LPRC_CONN_STATUS.VZ_LPRC_CONN_STATUS_CONNECT)
                {
                    connected = true;
                    break;
                }
                Thread.Sleep(80);
            }
            string connectInfo = connected
                ? "IsConnected=1"
                : string.Format("IsConnected异常(ret={0},status={1})", connRet, connStatus);
            // First attempt: the automatic output call on the channel with 0 as its last argument.
            // A return of 0 is success; any code other than -1 is reported as failure without
            // further tries.
            int autoRet = VzLPRSDK.VzLPRClient_SetIOOutputAuto(deviceHandle, channel, 0);
            if (autoRet == 0)
            {
                reason = "SetIOOutputAuto成功，" + connectInfo;
                return true;
            }
            if (autoRet != -1)
            {
                reason = string.Format("SetIOOutputAuto返回{0}，{1}", autoRet, connectInfo);
                return false;
            }
            // Only on -1: clears both IO locks, then sets the output directly to 1 on the same
            // channel. The two unlock codes appear in the reason but do not decide the result;
            // only the SetIOOutput code does.
            int unlock1 = VzLPRSDK.VzLPRClient_SetIoLockStatus(deviceHandle, 1, 0);
            int unlock2 = VzLPRSDK.VzLPRClient_SetIoLockStatus(deviceHandle, 2, 0);
            int fallback = VzLPRSDK.VzLPRClient_SetIOOutput(deviceHandle, channel, 1);
            if (fallback == 0)
            {
                reason = string.Format("SetIOOutputAuto=-1，已兜底成功(解锁ret:{0}/{1}, SetIOOutput=0)，{2}", unlock1, unlock2, connectInfo);
                return true;
            }
            reason = string.Format("SetIOOutputAuto=-1，兜底失败(解锁ret:{0}/{1}, SetIOOutput={2})，{3}", unlock1, unlock2, fallback, connectInfo);
            return false;
        }

        /// <summary>
        /// Creates the xltClient wrapper on first use and asks it for a handle to the given
        /// address. The wrapper is reused across calls until CloseDevice disposes it.
        /// </summary>
        private bool EnsureXltSdkHandle(string ip, out string error)
        {
            if (xltClient == null)
            {
                xltClient = new XltUnifiedSdk();
            }
            return xltClient.EnsureHandle(ip, out error);
        }

        /// <summary>
        /// Pushes server and upload settings to a VzLPRSDK-family device over HTTP, posting a JSON
        /// body built from the server response to the device's configuration CGI. Requires an
        /// address in txtIp and a non-empty upload address from BuildSjUploadImageAddr. Success
        /// needs the reply to echo cmd protocolConfig and carry code 0.
        /// </summary>
        private bool ConfigureSjMqttByCgi(CameraResponseData data, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (data == null)
            {
                errorMessage = "参数为空";
                return false;
            }
            string cameraIp = txtIp.Text?.Trim();
            if (string.IsNullOrWhiteSpace(cameraIp))
            {
                errorMessage = "设备IP为空";
                return false;
            }
            string uploadImageAddr = BuildSjUploadImageAddr(data);
            if (string.IsNullOrWhiteSpace(uploadImageAddr))
            {
                errorMessage = "上传图片地址为空，请检查oss_addr/oss_bucket";
                return false;
            }
            try
            {
                // Anonymous object that Flurl serialises to JSON. Every parameter is sent as a
                // string: nulls from the server become empty strings, and the port is formatted
                // with ToString.
                var body = new
                {
                    cmd = "protocolConfig",
                    protocolConfig = new
                    {
                        type = "set",
                        paramType = "1",
                        protocolConfigParam = new
                        {
                            ioIn1Switch = "0",
                            ioIn2Switch = "",
                            ioOut1Switch = "",
                            ioOut2Switch = "",
                            protocol = "1",
                            paramEnable = "1",
                            paramAddr = data.server_addr ?? "",
                            paramPort = data.server_port.ToString(),
                            paramUsr = data.server_username ?? "",
                            paramPwd = data.server_pwd ?? "",
                            heartbeat = "60",
                            qos = "2",
                            uploadImageAddr = uploadImageAddr,
                            uploadImageSwitch = "0",
                            uploadImageUsr = data.oss_username ?? "",
                            uploadImagePwd = data.oss_pwd ?? ""
                        }
                    }
                };
                string url = "http://" + cameraIp + "/cgi-bin/cameraConfigure3rd";
                // Blocks the UI thread through .Result for up to the 6-second timeout. A timeout
                // or HTTP error surfaces as an exception and becomes errorMessage.
                string response = url.WithTimeout(TimeSpan.FromSeconds(6)).PostJsonAsync(body).ReceiveString().Result;
                string cmd = ExtractJsonValue(response, "cmd", "");
                string code = ExtractJsonValue(response, "code", "1");
                // code defaults to "1" when it is missing, so a reply without it fails.
                if (!string.Equals(cmd, "protocolConfig", StringComparison.OrdinalIgnoreCase) || code != "0")
                {
                    errorMessage = "设备返回异常: " + response;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Escapes a string for a JSON literal by backslash-escaping backslashes and quotes only.
        /// Backslashes are done first; in the other order, the backslash added before each quote
        /// would be doubled again. Example: a"b\ becomes a\"b\\. Null becomes an empty string.
        /// </summary>
        private static string EscapeJson(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Runs a JSON command through xltClient and, if it fails, retries once with the key names
        /// swapped by ToggleXltJsonCommandKeys. No retry is made when the swap changes nothing.
        /// After a failed retry both error texts are joined; after a successful retry the status
        /// bar shows both command forms.
        /// </summary>
        private bool ExecXltJsonCmd(string json, out string response, out string error)
        {
            response = string.Empty;
            error = string.Empty;
            if (xltClient == null)
            {
                error = "SDK未初始化";
                return false;
            }
            if (xltClient.ExecJson(json, out response, out error))
            {
                return true;
            }
            string retryJson = ToggleXltJsonCommandKeys(json);
            if (string.IsNullOrWhiteSpace(retryJson) || string.Equals(retryJson, json, StringComparison.Ordinal))
            {
                return false;
            }
            string retryError;
            if (xltClient.ExecJson(retryJson, out response, out retryError))
            {
                tip.Text = "[信路通JSON] 首次失败后按兼容键名重试成功，原命令=" + json + "，兼容命令=" + retryJson;
                return true;
            }
            error = error + "；兼容键名重试失败：" + retryError;
            return false;
        }

        /// <summary>
        /// Swaps between two spellings of the command keys: "CmdName" and "command", and "Data" and
        /// "data". Each pair is switched in one direction only, chosen by which spelling is
        /// present. Example: {"CmdName":"X","Data":{}} becomes {"command":"X","data":{}}; text with
        /// neither spelling comes back unchanged.
        /// </summary>
        private static string ToggleXltJsonCommandKeys(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return json;
            }
            string result = json;
            if (result.IndexOf("\"CmdName\"", StringComparison.Ordinal) >= 0)
            {
                result = result.Replace("\"CmdName\"", "\"command\"");
            }
            else if (result.IndexOf("\"command\"", StringComparison.Ordinal) >= 0)
            {
                result = result.Replace("\"command\"", "\"CmdName\"");
            }
            if (result.IndexOf("\"Data\"", StringComparison.Ordinal) >= 0)
            {
                result = result.Replace("\"Data\"", "\"data\"");
            }
            else if (result.IndexOf("\"data\"", StringComparison.Ordinal) >= 0)
            {
                result = result.Replace("\"data\"", "\"Data\"");
            }
            return result;
        }

        /// <summary>
        /// Treats a response as success when, after removing spaces, it contains a zero value for
        /// one of three return-code keys. Blank responses are failures.
        /// </summary>
        private bool IsXltJsonSuccess(string response)
        {
            if (string.IsNullOrWhiteSpace(response))
            {
                return false;
            }
            string compact = response.Replace(" ", string.Empty);
            return compact.Contains("\"RetCode\":0") || compact.Contains("\"ret_code\":0") || compact.Contains("\"ret\":0");
        }

        /// <summary>
        /// Pushes server and upload settings to a family 4 device by passing the device address,
        /// the server data and the serial text to XltIniUpload.UploadFromTemplateFile. Success only
        /// changes the status bar; on failure, the upload's error becomes errorMessage.
        /// </summary>
        private bool ConfigureXltMqttBySdk(CameraResponseData data, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (data == null)
            {
                errorMessage = "参数为空";
                return false;
            }
            string cameraIp = txtIp.Text?.Trim();
            if (string.IsNullOrWhiteSpace(cameraIp))
            {
                errorMessage = "设备IP为空";
                return false;
            }
            string hintError;
            string hintSn;
            if (!XltIniUpload.UploadFromTemplateFile(cameraIp, data, txtSn.Text?.Trim(), out hintError, out hintSn))
            {
                errorMessage = hintError;
                return false;
            }
            tip.Text = "[信路通MQTT/OSS] 已通过 HTTP 上传并触发更新";
            return true;
        }

        private string BuildSjUploadImageAddr(CameraResponseData data)
        {
            if (data == null)
            {
                return string.Empty;
            }
            string domain = (data.oss_addr ?? string.Empty).Trim();
            string bucket = (data.oss_bucket ?? string.Empty).Trim().Trim('/');
            if (string.IsNullOrWhiteSpace(domain))
            {
                return string.Empty;
            }
            Uri uri;
            // Example: an absolute oss_addr D followed by a slash, with bucket "/pics/", gives D,
            // a slash and pics. If D's host begins with "pics.", the bucket is already in the host
            // name and D is returned alone.
            if (Uri.TryCreate(domain, UriKind.Absolute, out uri))
            {
                string baseUrl = domain.TrimEnd('/');
                if (string.IsNullOrWhiteSpace(bucket))
                {
                    return baseUrl;
                }
                if (uri.Host.StartsWith(bucket + ".", StringComparison.OrdinalIgnoreCase))
                {
                    return baseUrl;
                }
                return baseUrl + "/" + bucket;
            }
            string fallback = "http://" + domain.Trim('/');
            if (!string.IsNullOrWhiteSpace(bucket))
            {
                fallback = fallback + "/" + bucket;
            }
            return fallback;
        }

        /// <summary>
        /// Native callback for the QySDK device search, called once per device on an SDK thread. It
        /// converts the device record into a CameraModel off the UI thread, then queues the grid
        /// update through BeginInvoke. It returns 0 in every case, including when the search is no
        /// longer current.
        /// </summary>
        private int QyFindDeviceCallback(ref QySDK.T_RcvMsg ptFindDevice, IntPtr obj)
        {
            try
            {
                // Reads the current generation once. The check is repeated on the UI thread
                // because a stop or a new search may land in between.
                int token = activeSearchToken;
                if (token != tcpDiscoverToken || !isFind || cameraIndex != 1)
                {
                    return 0;
                }
                string devType = QyHelper.ToStringWithNullTerminator(ptFindDevice.ancDevType);
                QySDK.T_NetSetup setup = ptFindDevice.tNetSetup;
                CameraModel model = new CameraModel();
                model.SerialNo = QyHelper.ToStringWithNullTerminator(ptFindDevice.ancSerialNum);
                // Each address field goes through QyHelper.Reverse_uint before QyHelper.IntToIp
                // formats it. When btnModify_Click writes values back for this family, it uses
                // IpToInt alone.
                model.Ip = QyHelper.IntToIp(QyHelper.Reverse_uint(setup.uiIPAddress));
                model.Gate = QyHelper.IntToIp(QyHelper.Reverse_uint(setup.uiGatewayAddress));
                model.Port = 80;
                model.Type = "芊熠";
                model.ZsSnL = 0;
                model.ZsSnH = 0;
                model.NetMask = QyHelper.IntToIp(QyHelper.Reverse_uint(setup.uiMaskAddress));
                if (IsHandleCreated)
                {
                    // On the UI thread: appends the device and rebinds the grid, bumps the count
                    // and the found stamp that SearchQuietTimer_Tick watches, and refreshes the
                    // status text at most every 300 ms.
                    BeginInvoke(new Action(() =>
                    {
                        if (token != tcpDiscoverToken || !isFind || cameraIndex != 1)
                        {
                            return;
                        }
                        cameraArray.Add(model);
                        gridList.DataSource = cameraArray;
                        gridView1.RefreshData();
                        int foundCount = ++qyFoundCount;
                        qyLastFoundTick = Environment.TickCount;
                        int progressNow = Environment.TickCount;
                        if (IsTickElapsed(progressNow, qyLastProgressTick, 300))
                        {
                            qyLastProgressTick = progressNow;
                            tip.Text = string.Format("芊熠扫描中：{0}，已发现{1}台", model.Ip, foundCount);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("芊熠相机搜索错误", ex);
            }
            return 0;
        }

        /// <summary>
        /// Receive callback for the ZsSDK serial channel, required by VzLPRClient_SerialStart.
        /// Incoming data is ignored and 0 is returned.
        /// </summary>
        private int ZsReceiveSerialBack(int nSerialHandle, IntPtr pRecvData,
                                          int uRecvSize, IntPtr pUserData)
        {
            return 0;
        }

        /// <summary>
        /// Receive callback for the VzLPRSDK serial channel; incoming data is ignored.
        /// </summary>
        private void SjReceiveSerialBack(int nSerialHandle, IntPtr pRecvData, uint uRecvSize, IntPtr pUserData)
        {
        }

        /// <summary>
        /// Records online and offline notifications per handle in sjOnlineMap and ignores other
        /// notification kinds. It may run on an SDK thread, hence the concurrent map.
        /// </summary>
        private void SjCommonNotifyCallback(long handle, IntPtr pUserData, VzLPRSDK.VZ_LPRC_COMMON_NOTIFY eNotify, IntPtr pStrDetail)
        {
            if (eNotify == VzLPRSDK.VZ_LPRC_COMMON_NOTIFY.VZ_LPRC_ONLINE)
            {
                sjOnlineMap[handle] = true;
            }
            else if (eNotify == VzLPRSDK.VZ_LPRC_COMMON_NOTIFY.VZ_LPRC_OFFLINE)
            {
                sjOnlineMap[handle] = false;
            }
        }

        /// <summary>
        /// Native callback for the ZsSDK device search, called once per device. It builds the model
        /// from the reported address, first port, mask, gateway and the two serial halves, then
        /// queues the grid update the same way as QyFindDeviceCallback.
        /// </summary>
        private void ZsFindDeviceCallBack(string pStrDevName, string pStrIPAddr,
                                               ushort usPort1, ushort usPort2,
                                               uint SL, uint SH, string netmask,
                                               string gateway, IntPtr pUserData)
        {
            try
            {
                int token = activeSearchToken;
                if (token != tcpDiscoverToken || !isFind || cameraIndex != 0)
                {
                    return;
                }
                CameraModel model = new CameraModel();
                model.Ip = pStrIPAddr;
                model.Port = usPort1;
                model.Type = "臻识";
                model.Gate = gateway;
                model.NetMask = netmask;
                // SerialNo joins the low half, high half, mask and gateway with colons for
                // display. The halves are also kept as numbers for VzLPRClient_UpdateNetworkParam
                // in btnModify_Click. Example: SL 5 and SH 7 give "5:7:" followed by the mask, a
                // colon and the gateway.
                model.SerialNo = SL.ToString() + ":" + SH.ToString() + ":" + netmask + ":" + gateway;
                model.ZsSnL = SL;
                model.ZsSnH = SH;
                if (IsHandleCreated)
                {
                    BeginInvoke(new Action(() =>
                    {
                        if (token != tcpDiscoverToken || !isFind || cameraIndex != 0)
                        {
                            return;
                        }
                        cameraArray.Add(model);
                        gridList.DataSource = cameraArray;
                        gridView1.RefreshData();
                        int foundCount = ++zsFoundCount;
                        zsLastFoundTick = Environment.TickCount;
                        int progressNow = Environment.TickCount;
                        if (IsTickElapsed(progressNow, zsLastProgressTick, 300))
                        {
                            zsLastProgressTick = progressNow;
                            tip.Text = string.Format("臻识扫描中：{0}，已发现{1}台", model.Ip, foundCount);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("臻识相机搜索错误", ex);
            }
        }

        /// <summary>
        /// 点选摄像头记录，打开摄像头
        /// </summary>
        private void gridView1_RowClick(object sender, RowClickEventArgs e)
        {
            // Opens the clicked device through its family's SDK: closes the previous device, sets
            // preCamera, starts the preview in picVideo and fills the detail fields. Only the
            // first selected row is used. An early return on failure skips the currentModel
            // assignment at the end, so currentModel keeps the previously opened row.
            int[] selectedRow = gridView1.GetSelectedRows();
            if (selectedRow.Length > 0)
            {
                // preCamera above 0 means a device from an earlier click may still be open.
                if (preCamera > 0)
                {
                    CloseDevice();
                }

                CameraModel model = (CameraModel)gridView1.GetRow(selectedRow[0]);
                if (model.Type == "臻识")
                {
                    // preCamera is set before the open call so CloseDevice can release whatever
                    // part of the open succeeds.
                    preCamera = 1;
                    deviceHandle = ZsSDK.VzLPRClient_Open(model.Ip, (ushort)model.Port, "admin", "admin");
                    if (deviceHandle == 0)
                    {
                        tip.Text = "打开设备失败";
                        return;
                    }

                    // The preview is drawn into picVideo's window handle.
                    playHandle = ZsSDK.VzLPRClient_StartRealPlay(deviceHandle, picVideo.Handle);


                    // The delegate is stored in a field before being passed to native code, for
                    // the lifetime reason given at the field declarations.
                    zsSerialCallback = new ZsSDK.VZDEV_SERIAL_RECV_DATA_CALLBACK(ZsReceiveSerialBack);
                    serialHandle = ZsSDK.VzLPRClient_SerialStart(deviceHandle, 0, zsSerialCallback, IntPtr.Zero);
                    ZsSDK.VZ_DEV_SERIAL_NUM stSN = new ZsSDK.VZ_DEV_SERIAL_NUM();
                    int ret = ZsSDK.VzLPRClient_GetSerialNumber(deviceHandle, ref stSN);
                    if (ret < 0)
                    {
                        tip.Text = "获取设备序列号失败";
                        return;
                    }
                    // Shows the serial as the high and low words in eight hex digits each, in
                    // lower case. Example: uHi 0x1A2B3C4D and uLo 0x5 give "1a2b3c4d-00000005".
                    // btnSave_Click and the encryption calls send this text to the server as the
                    // serial.
                    string sn = stSN.uHi.ToString("X8") + "-" + stSN.uLo.ToString("X8");
                    this.txtGate.Text = model.Gate;
                    this.txtIp.Text = model.Ip;
                    this.txtNetMask.Text = model.NetMask;
                    this.txtPort.Text = model.Port.ToString();
                    this.txtSn.Text = sn.ToLower();
                }
                else if (model.Type == "芊熠")
                {
                    preCamera = 2;
                    // The steps are add, connect, start video. Each failure undoes the earlier
                    // steps and resets qyCamId to -1 before returning.
                    qyCamId = QySDK.Net_AddCamera(model.Ip);
                    if (qyCamId == -1)
                    {
                        tip.Text = "添加相机失败";
                        return;
                    }
                    int result = QySDK.Net_ConnCamera(qyCamId, 30000, 10);
                    if (result != 0)
                    {
                        QySDK.Net_DelCamera(qyCamId);
                        qyCamId = -1;
                        tip.Text = "连接相机失败";
                        return;
                    }
                    result = QySDK.Net_StartVideo(qyCamId, 0, picVideo.Handle);
                    if (result != 0)
                    {
                        QySDK.Net_DisConnCamera(qyCamId);
                        QySDK.Net_DelCamera(qyCamId);
                        qyCamId = -1;
                        tip.Text = "打开视频失败";
                        return;
                    }
                    this.txtGate.Text = model.Gate;
                    this.txtIp.Text = model.Ip;
                    this.txtNetMask.Text = model.NetMask;
                    this.txtPort.Text = model.Port.ToString();
                    this.txtSn.Text = model.SerialNo;
                }
                else if (model.Type == "华夏")
                {
                    preCamera = 3;
                    // For this family the SDK signals failure with 0. The values read back from
                    // the device overwrite the search row's placeholders in both the form and the
                    // model.
                    hxHandle = HxSDK.ICE_IPCSDK_OpenDevice(model.Ip);
                    if (hxHandle == IntPtr.Zero)
                    {
                        tip.Text = "添加相机失败";
                        return;
                    }
                    // Passes the window handle as a 32-bit unsigned value.
                    uint flag = HxSDK.ICE_IPCSDK_StartStream(hxHandle, 1, unchecked((uint)picVideo.Handle.ToInt32()));
                    if (flag == 0)
                    {
                        HxSDK.ICE_IPCSDK_StopStream(hxHandle);
                        return;
                    }
                    uint ip = 0, mask = 0, gate = 0;
                    flag = HxSDK.ICE_IPCSDK_GetIPAddr(hxHandle, ref ip, ref mask, ref gate);
                    if (flag == 0)
                    {
                        tip.Text = "获取ip失败";
                        return;
                    }
                    // Same address conversion as in QyFindDeviceCallback; the port is fixed at 80.
                    this.txtGate.Text = model.Gate = QyHelper.IntToIp(QyHelper.Reverse_uint(gate));
                    this.txtIp.Text = model.Ip = QyHelper.IntToIp(QyHelper.Reverse_uint(ip));
                    this.txtNetMask.Text = model.NetMask = QyHelper.IntToIp(QyHelper.Reverse_uint(mask));
                    model.Port = 80;
                    this.txtPort.Text = model.Port.ToString();
                    var devId = new StringBuilder();
                    flag = HxSDK.ICE_IPCSDK_GetDevID(hxHandle, devId);
                    if (flag == 0)
                    {
                        tip.Text = "设备ID失败";
                        return;
                    }
                    // The device id, lower-cased, becomes the serial shown and stored.
                    this.txtSn.Text = model.SerialNo = devId.ToString().ToLower();
                }
                else if (model.Type == "信路通")
                {
                    preCamera = 4;
                    // Creates a new wrapper on each click; CloseDevice disposed the previous one.
                    // The fields are filled from the search row before connecting, so they show
                    // even if the connection fails.
                    xltClient = new XltUnifiedSdk();
                    IntPtr previewWindow = picVideo.Handle;
                    this.txtGate.Text = model.Gate;
                    this.txtIp.Text = model.Ip;
                    this.txtNetMask.Text = model.NetMask;
                    this.txtPort.Text = model.Port.ToString();
                    this.txtSn.Text = model.SerialNo;

                    string openError;
                    // A failed connection is reported but does not stop the branch; preview is
                    // still attempted.
                    if (!EnsureXltSdkHandle(model.Ip, out openError))
                    {
                        tip.Text = "信路通SDK连接失败：" + openError;
                    }
                    string sdkPreviewError;
                    // If the wrapper's preview fails, a ZsSDK open on port 80 with preview is
                    // tried as a second route. Its handles are the ones CloseDevice releases for
                    // family 4, along with the wrapper.
                    if (!xltClient.StartPreview(model.Ip, previewWindow, out sdkPreviewError))
                    {
                        deviceHandle = ZsSDK.VzLPRClient_Open(model.Ip, 80, "admin", "admin");
                        if (deviceHandle != 0)
                        {
                            playHandle = ZsSDK.VzLPRClient_StartRealPlay(deviceHandle, previewWindow);
                        }
                        if (deviceHandle == 0 || playHandle <= 0)
                        {
                            tip.Text = "信路通视频预览失败(HvVideo+兼容链路均失败)：" + sdkPreviewError;
                        }
                        else
                        {
                            tip.Text = string.Format("信路通已使用兼容预览链路显示视频，playHandle={0}", playHandle);
                        }
                    }
                    else
                    {
                        tip.Text = "信路通SDK预览已开启：" + xltClient.LastPreviewUrl;
                    }
                    picVideo.Refresh();
                }
                else if (model.Type == "视捷")
                {
                    preCamera = 5;
                    this.txtGate.Text = model.Gate;
                    this.txtIp.Text = model.Ip;
                    this.txtNetMask.Text = model.NetMask;
                    this.txtPort.Text = model.Port.ToString();
                    this.txtSn.Text = GetSjCameraId(model);
                    // Opens the device through VzLPRSDK without credentials. A failure only sets
                    // the status text; preCamera stays 5 with deviceHandle 0, which the later
                    // handlers test.
                    deviceHandle = VzLPRSDK.VzLPRClient_OpenEx(model.Ip, 0, "", "", 0);
                    if (deviceHandle == 0)
                    {
                        tip.Text = "视捷设备连接失败";
                    }
                    else
                    {
                        playHandle = VzLPRSDK.VzLPRClient_StartRealPlay(deviceHandle, picVideo.Handle);
                        if (playHandle < 0)
                        {
                            tip.Text = "视捷视频预览开流失败";
                        }
                        // Opens the serial channel even if the preview failed. A handle of 0 or
                        // below leaves the RS-485 test unable to send.
                        serialHandle = VzLPRSDK.VzLPRClient_SerialStart(deviceHandle, 0, sjSerialCallback, IntPtr.Zero);
                        if (serialHandle <= 0)
                        {
                            tip.Text = "视捷串口开启失败，485功能可能不可用";
                        }
                    }
                }
                // Reached only by branches that did not return early.
                currentModel = model;
            }
        }

        /// <summary>
        /// 修改IP
        /// </summary>
        private void btnModify_Click(object sender, EventArgs e)
        {
            // Writes the address, gateway and mask from the text boxes into the open device
            // through its family's SDK, then asks the user to search again; the grid is not
            // updated here. With preCamera 0 it stops at a prompt.
            if (preCamera == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("请先选择设备", "提示", MessageBoxButtons.OK);
                return;
            }
            else if (preCamera == 1)
            {
                if (deviceHandle == 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请先打开设备", "提示", MessageBoxButtons.OK);
                    return;
                }

                // Devices of this family are addressed by the serial halves from the search row.
                // The code reads 2 as the address and gateway being on different networks, -1 as
                // failure, and every other value as success.
                int result = ZsSDK.VzLPRClient_UpdateNetworkParam(currentModel.ZsSnH, currentModel.ZsSnL, txtIp.Text, txtGate.Text, txtNetMask.Text);
                if (result == 2)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("设备IP跟网关不在同一网段，请重新输入!", "提示", MessageBoxButtons.OK);
                    return;
                }
                else if (result == -1)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("修改IP地址失败，请重新输入!", "提示", MessageBoxButtons.OK);
                    return;
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("IP地址修改成功，请重新搜索", "提示", MessageBoxButtons.OK);
                    return;
                }
            }
            else if (preCamera == 2)
            {
                if (qyCamId == -1)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请先打开设备", "提示", MessageBoxButtons.OK);
                    return;
                }

                // Reads the full network block first, so only the three changed fields differ when
                // it is written back.
                QySDK.T_NetSetup tagNetSetupPar = new QySDK.T_NetSetup();
                int result = QySDK.Net_QueryNETSetup(qyCamId, ref tagNetSetupPar);
                if (result != 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("查询网络参数错误", "提示", MessageBoxButtons.OK);
                    return;
                }

                tagNetSetupPar.uiIPAddress = QyHelper.IpToInt(txtIp.Text);
                tagNetSetupPar.uiGatewayAddress = QyHelper.IpToInt(txtGate.Text);
                tagNetSetupPar.uiMaskAddress = QyHelper.IpToInt(txtNetMask.Text);
                result = QySDK.Net_NETSetup(qyCamId, ref tagNetSetupPar);
                if (result != 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("配置网络参数错误", "提示", MessageBoxButtons.OK);
                    return;
                }
                DevExpress.XtraEditors.XtraMessageBox.Show("IP地址修改成功，请重新搜索", "提示", MessageBoxButtons.OK);
            }
            else if (preCamera == 3)
            {
                if (hxHandle == IntPtr.Zero)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请先打开设备", "提示", MessageBoxButtons.OK);
                    return;
                }

                // Converts with IpToInt and then Reverse_uint, matching the reversal applied to
                // the values read in gridView1_RowClick. A result of 0 counts as failure here.
                uint ip = QyHelper.Reverse_uint(QyHelper.IpToInt(txtIp.Text));
                uint mask = QyHelper.Reverse_uint(QyHelper.IpToInt(txtNetMask.Text));
                uint gate = QyHelper.Reverse_uint(QyHelper.IpToInt(txtGate.Text));
                uint result = HxSDK.ICE_IPCSDK_SetIPAddr(hxHandle, ip, mask, gate);
                if (result == 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("配置网络参数错误", "提示", MessageBoxButtons.OK);
                    return;
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("IP地址修改成功，请重新搜索", "提示", MessageBoxButtons.OK);
                    return;
                }
            }
            else if (preCamera == 4)
            {
                string openError;
                // First route: the wrapper's own network call. If that fails, the same ZsSDK call
                // as family 1 is tried with the row's serial halves.
                if (!EnsureXltSdkHandle(currentModel.Ip, out openError))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请先打开设备，" + openError, "提示", MessageBoxButtons.OK);
                    return;
                }
                int applyRet;
                if (xltClient != null && xltClient.SetNetwork(txtIp.Text.Trim(), txtNetMask.Text.Trim(), txtGate.Text.Trim(), out applyRet))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("IP地址修改成功，请重新搜索", "提示", MessageBoxButtons.OK);
                    tip.Text = "[信路通改IP] SDK命令成功：HVAPI_SetIPInfo";
                    return;
                }
                // The status shows -1 when no wrapper exists and a generic nonzero marker
                // otherwise.
                string apiRetText = xltClient == null ? "-1" : "非0";
                tip.Text = "[信路通改IP] SDK命令失败，ret=" + apiRetText + "，回退兼容方案";
                int result = ZsSDK.VzLPRClient_UpdateNetworkParam(currentModel.ZsSnH, currentModel.ZsSnL, txtIp.Text, txtGate.Text, txtNetMask.Text);
                if (result == 2)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("设备IP跟网关不在同一网段，请重新输入!", "提示", MessageBoxButtons.OK);
                    return;
                }
                else if (result == -1)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("修改IP地址失败，请重新输入!（SDK失败，兼容方案失败）", "提示", MessageBoxButtons.OK);
                    return;
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("IP地址修改成功，请重新搜索（兼容方案）", "提示", MessageBoxButtons.OK);
                    tip.Text = "[信路通改IP] SDK失败，已回退兼容方案成功";
                    return;
                }
            }
            else if (preCamera == 5)
            {
                // All three fields must be filled and a device row selected before the UDP change
                // request is sent.
                if (string.IsNullOrWhiteSpace(txtIp.Text) || string.IsNullOrWhiteSpace(txtNetMask.Text) || string.IsNullOrWhiteSpace(txtGate.Text))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请先填写IP、子网掩码和网关", "提示", MessageBoxButtons.OK);
                    return;
                }
                if (currentModel == null || string.IsNullOrWhiteSpace(currentModel.Ip))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请先选择视捷设备", "提示", MessageBoxButtons.OK);
                    return;
                }
                string error;
                // The broadcast request is built from currentModel. Stored discovery fields are
                // used when present, and defaults otherwise.
                if (ModifySjNetworkByUdp(currentModel, txtIp.Text.Trim(), txtNetMask.Text.Trim(), txtGate.Text.Trim(), out error))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("IP地址修改成功，请重新搜索", "提示", MessageBoxButtons.OK);
                    return;
                }
                DevExpress.XtraEditors.XtraMessageBox.Show("IP地址修改失败：" + error, "提示", MessageBoxButtons.OK);
                return;
            }
        }

        /// <summary>
        /// 测试Led
        /// </summary>
        private void btnTestLed_Click(object sender, EventArgs e)
        {
            // Sends a sample display-and-voice message to the RS-485 control card on the open
            // device. It checks that a card is chosen, configures the serial port with Set485,
            // builds the packets with the card's iLed driver, and sends them through the family's
            // serial route. Exceptions end up as text in the status bar.
            try
            {
                if (preCamera == 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请先选择设备", "提示", MessageBoxButtons.OK);
                    return;
                }
                if (ddlLed.SelectedIndex == -1)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请选择控制卡类型", "提示", MessageBoxButtons.OK);
                    return;
                }
                // Finds the card by matching the displayed name back to LedArray; Set485 repeats
                // the same lookup.
                KeyValueModel led = GlobalData.LedArray.Where(o => o.Name == ddlLed.SelectedItem.ToString()).FirstOrDefault();
                if (led == null)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请选择控制卡类型", "提示", MessageBoxButtons.OK);
                    return;
                }

                // Serial settings are written before any packet, so the card receives data at the
                // baud rate it needs.
                if (!Set485())
                {
                    return;
                }

                bool succ = true;
                iLed iPlay = DeviceFactory.GetLed(led.Id);
                // Builds the packet list for fixed sample text. Each LedData carries a byte array
                // in text and its used length in pos; every branch skips entries that are null or
                // have pos 0 or below.
                List<LedData> s = iPlay.GetData("欢迎光临@粤A12345", "欢迎光临", "粤A12345");
                if (preCamera == 1)
                {
                    foreach (var data in s)
                    {
                        if (data == null || data.pos <= 0)
                        {
                            continue;
                        }
                        // Pins the packet only for the duration of this send, then frees it; a 200
                        // ms gap follows each packet.
                        GCHandle hObject = GCHandle.Alloc(data.text, GCHandleType.Pinned);
                        IntPtr pObject = hObject.AddrOfPinnedObject();
                        ZsSDK.VzLPRClient_SerialSend(serialHandle, pObject, data.pos);
                        System.Threading.Thread.Sleep(200);
                        if (hObject.IsAllocated)
                            hObject.Free();
                    }
                }
                else if (preCamera == 2)
                {
                    if (qyCamId == -1)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("相机未连接", "提示", MessageBoxButtons.OK);
                        return;
                    }
                    foreach (var data in s)
                    {
                        if (data == null || data.pos <= 0)
                        {
                            continue;
                        }
                        QySDK.T_RS485Data rs485 = new QySDK.T_RS485Data();
                        rs485.rs485Id = 0x00000000;
                        rs485.dataLen = 0;
                        // Copies the bytes into the SDK's fixed 1024-byte buffer, so a longer
                        // packet throws and ends in the catch below. The first failed send stops
                        // the loop.
                        rs485.data = new byte[1024];
                        for (int j = 0; j < data.pos; j++)
                        {
                            rs485.data[rs485.dataLen++] = data.text[j];
                        }
                        int ret1 = QySDK.Net_SendRS485Data(qyCamId, ref rs485);
                        if (ret1 != 0)
                        {
                            succ = false;
                            break;
                        }
                    }
                    if (!succ)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("数据下发失败", "提示", MessageBoxButtons.OK);
                        return;
                    }
                }
                else if (preCamera == 3)
                {
                    if (hxHandle == IntPtr.Zero)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("相机未连接", "提示", MessageBoxButtons.OK);
                        return;
                    }
                    foreach (var data in s)
                    {
                        if (data == null || data.pos <= 0)
                        {
                            continue;
                        }
                        // Send results are not checked for this family.
                        HxSDK.ICE_IPCSDK_TransSerialPort(hxHandle, data.text, unchecked((uint)data.pos));
                    }
                }
                else if (preCamera == 4)
                {
                    string openError;
                    if (!EnsureXltSdkHandle(currentModel.Ip, out openError))
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("相机未连接，" + openError, "提示", MessageBoxButtons.OK);
                        return;
                    }
                    foreach (var data in s)
                    {
                        if (data == null || data.pos <= 0)
                        {
                            continue;
                        }
                        int result = -1;
                        // Sends each packet through the wrapper with 150 ms between packets; the
                        // first failure stops with its return code.
                        if (xltClient == null || !xltClient.Send485(data.text, data.pos, out result))
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show(string.Format("数据下发失败，ret={0}", result), "提示", MessageBoxButtons.OK);
                            return;
                        }
                        System.Threading.Thread.Sleep(150);
                    }
                }
                else if (preCamera == 5)
                {
                    if (serialHandle <= 0)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("相机串口未连接", "提示", MessageBoxButtons.OK);
                        return;
                    }
                    string firstHex = string.Empty;
                    foreach (var data in s)
                    {
                        if (data == null || data.pos <= 0)
                        {
                            continue;
                        }
                        if (string.IsNullOrEmpty(firstHex))
                        {
                            // Keeps the first packet's bytes as hex and shows them in the status
                            // bar after sending, so the bytes actually sent can be compared with
                            // what the card expects.
                            firstHex = ToHexString(data.text, data.pos);
                        }
                        if (!SjSendSerialPacket(data.text, data.pos))
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("视捷串口报文下发失败", "提示", MessageBoxButtons.OK);
                            return;
                        }
                        System.Threading.Thread.Sleep(150);
                    }
                    if (!string.IsNullOrWhiteSpace(firstHex))
                    {
                        tip.Text = "[视捷485] 首包HEX: " + firstHex;
                    }
                }
                // Success means the SDK calls accepted the data. Whether the card shows or speaks
                // the text is left to the user to check.
                DevExpress.XtraEditors.XtraMessageBox.Show("数据下发成功，请检查屏幕或播报是否正常", "提示", MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                tip.Text = ex.Message;
            }
        }

        /// <summary>
        /// 测试开闸
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            // Raises the barrier through the open device's family SDK. Families 1 and 3 ignore the
            // return value, family 2 reports both outcomes, and families 4 and 5 show a message
            // only on failure; family 5 writes the reason to the status bar on success.
            if (preCamera == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("请先选择设备", "提示", MessageBoxButtons.OK);
                return;
            }
            else if (preCamera == 1)
            {
                // Uses output 0 with the value 1000; btnClose_Click uses output 1.
                ZsSDK.VzLPRClient_SetIOOutputAuto(deviceHandle, 0, 1000);
            }
            else if (preCamera == 2)
            {
                QySDK.T_ControlGate gate = new QySDK.T_ControlGate();
                // Uses state 1 here and 2 in btnClose_Click. The reserved array is filled in
                // before the struct is passed.
                gate.ucState = 1;
                gate.ucReserved = new byte[3];
                int result = QySDK.Net_GateSetup(qyCamId, ref gate);
                if (result == 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("抬闸成功", "提示", MessageBoxButtons.OK);
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("抬闸失败", "提示", MessageBoxButtons.OK);
                }
            }
            else if (preCamera == 3)
            {
                // Uses alarm output 0 here and 1 in btnClose_Click.
                HxSDK.ICE_IPCSDK_ControlAlarmOut(hxHandle, 0);
            }
            else if (preCamera == 4)
            {
                string openError;
                if (!EnsureXltSdkHandle(currentModel.Ip, out openError))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("抬闸失败，" + openError, "提示", MessageBoxButtons.OK);
                    return;
                }
                if (xltClient == null || !xltClient.OpenGate())
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("抬闸失败", "提示", MessageBoxButtons.OK);
                    return;
                }
            }
            else if (preCamera == 5)
            {
                if (deviceHandle == 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("设备未连接", "提示", MessageBoxButtons.OK);
                    return;
                }
                string reason;
                // Uses channel 1 for opening and 2 for closing; see TrySjGateControl for the
                // fallback path.
                if (!TrySjGateControl(1, out reason))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("抬闸失败：" + reason, "提示", MessageBoxButtons.OK);
                    return;
                }
                tip.Text = "[视捷开闸] " + reason;
            }
        }

        /// <summary>
        /// 关闭闸
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Lowers the barrier. It mirrors btnOpen_Click, using the other output, state or
            // channel in each branch.
            if (preCamera == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("请先选择设备", "提示", MessageBoxButtons.OK);
                return;
            }
            else if (preCamera == 1)
            {
                ZsSDK.VzLPRClient_SetIOOutputAuto(deviceHandle, 1, 1000);
            }
            else if (preCamera == 2)
            {
                QySDK.T_ControlGate gate = new QySDK.T_ControlGate();
                gate.ucState = 2;
                gate.ucReserved = new byte[3];
                int result = QySDK.Net_GateSetup(qyCamId, ref gate);
                if (result == 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("关闸成功", "提示", MessageBoxButtons.OK);
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("关闸失败", "提示", MessageBoxButtons.OK);
                }
            }
            else if (preCamera == 3)
            {
                HxSDK.ICE_IPCSDK_ControlAlarmOut(hxHandle, 1);
            }
            else if (preCamera == 4)
            {
                string openError;
                if (!EnsureXltSdkHandle(currentModel.Ip, out openError))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("关闸失败，" + openError, "提示", MessageBoxButtons.OK);
                    return;
                }
                if (xltClient == null || !xltClient.CloseGate())
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("关闸失败", "提示", MessageBoxButtons.OK);
                    return;
                }
            }
            else if (preCamera == 5)
            {
                if (deviceHandle == 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("设备未连接", "提示", MessageBoxButtons.OK);
                    return;
                }
                string reason;
                if (!TrySjGateControl(2, out reason))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("关闸失败：" + reason, "提示", MessageBoxButtons.OK);
                    return;
                }
                tip.Text = "[视捷关闸] " + reason;
            }
        }
        /// <summary>
        /// 输出配置
        /// </summary>
        private bool Set485()
        {
            // Configures the open device's serial port for the chosen control card, and returns
            // false after a message when it cannot. A card name containing "A款" gives 19200 baud,
            // any other 9600; families 2 and 3 write the SDK codes 4 and 3 instead. Family 1 also
            // rewrites its output rules and reads the rate back to confirm it. Exceptions are
            // logged and return false.
            try
            {
                if (ddlLed.SelectedIndex == -1)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请选择控制卡类型", "提示", MessageBoxButtons.OK);
                    return false;
                }
                KeyValueModel led = GlobalData.LedArray.Where(o => o.Name == ddlLed.SelectedItem.ToString()).FirstOrDefault();
                if (led == null)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请选择控制卡类型", "提示", MessageBoxButtons.OK);
                    return false;
                }
                if (preCamera == 1)
                {
                    ZsSDK.VZ_OutputConfigInfo outInfo = new ZsSDK.VZ_OutputConfigInfo();
                    int ret = ZsSDK.VzLPRClient_GetOutputConfig(deviceHandle, ref outInfo);
                    if (ret != 0)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("读取输出配置错误，请手动配置", "提示", MessageBoxButtons.OK);
                        return false;
                    }
                    // Every output rule gets RS-485 output 1 turned on; rules whose input type is
                    // the white list also get switch output 1.
                    for (int i = 0; i < outInfo.oConfigInfo.Length; i++)
                    {
                        if (outInfo.oConfigInfo[i].eInputType == ZsSDK.VZ_InputType.nWhiteList)
                        {
                            outInfo.oConfigInfo[i].switchout1 = 1;
                        }
                        outInfo.oConfigInfo[i].rs485out1 = 1;
                    }
                    ret = ZsSDK.VzLPRClient_SetOutputConfig(deviceHandle, ref outInfo);
                    if (ret != 0)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("修改输出配置错误，请手动配置", "提示", MessageBoxButtons.OK);
                        return false;
                    }
                    // Reads serial port 0, sets the target rate with parity 0, 8 data bits and 1
                    // stop bit, writes it, and reads it again.
                    var sp = new ZsSDK.VZ_SERIAL_PARAMETER();
                    ret = ZsSDK.VzLPRClient_GetSerialParameter(deviceHandle, 0, ref sp);
                    if (ret != 0)
                    {
                        tip.Text = string.Format("[臻识485] 读取串口参数失败，ret={0}", ret);
                        DevExpress.XtraEditors.XtraMessageBox.Show("读取串口参数失败", "提示", MessageBoxButtons.OK);
                        return false;
                    }
                    if (ret == 0)
                    {
                        // Example: a card name containing "A款" gives 19200; any other name gives
                        // 9600.
                        uint targetBaud = (uint)(led.Name.Contains("A款") ? 19200 : 9600);
                        sp.uBaudRate = targetBaud;
                        sp.uParity = 0;
                        sp.uDataBits = 8;
                        sp.uStopBit = 1;
                        tip.Text = string.Format("[臻识485] 准备写入波特率={0}", targetBaud);
                        ret = ZsSDK.VzLPRClient_SetSerialParameter(deviceHandle, 0, ref sp);
                        // Only -1 from the write counts as failure; any other code goes on to the
                        // read-back, which decides.
                        if (ret == -1)
                        {
                            tip.Text = string.Format("[臻识485] 写入串口参数失败，ret={0}", ret);
                            DevExpress.XtraEditors.XtraMessageBox.Show("设置串口参数失败", "提示", MessageBoxButtons.OK);
                            return false;
                        }
                        tip.Text = string.Format("[臻识485] 写入完成，ret={0}，开始读回校验", ret);
                        // The read-back must succeed and report exactly the target rate; otherwise
                        // the user is asked to check the camera by hand.
                        var check = new ZsSDK.VZ_SERIAL_PARAMETER();
                        ret = ZsSDK.VzLPRClient_GetSerialParameter(deviceHandle, 0, ref check);
                        if (ret != 0 || check.uBaudRate != targetBaud)
                        {
                            tip.Text = string.Format("[臻识485] 校验失败，ret={0}，目标={1}，读回={2}", ret, targetBaud, check.uBaudRate);
                            DevExpress.XtraEditors.XtraMessageBox.Show("串口波特率校验失败，请手动在相机端确认", "提示", MessageBoxButtons.OK);
                            return false;
                        }
                        tip.Text = string.Format("[臻识485] 校验成功，目标={0}，读回={1}", targetBaud, check.uBaudRate);
                    }
                }
                else if (preCamera == 2)
                {
                    if (qyCamId == -1)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("相机未连接", "提示", MessageBoxButtons.OK);
                        return false;
                    }
                    QySDK.T_ParkRS485Setup rs485 = new QySDK.T_ParkRS485Setup();
                    int ret = QySDK.Net_QueryParkRS485Setup(qyCamId, ref rs485);
                    if (ret == 0)
                    {
                        // Together the two branches leave the code at 4 for "A款" cards and at 3
                        // for others, whatever value was read.
                        if (led.Name.Contains("A款") && rs485.ucBaudRate != 4)
                        {
                            rs485.ucBaudRate = 4;
                        }
                        else if (!led.Name.Contains("A款") && rs485.ucBaudRate != 3)
                        {
                            rs485.ucBaudRate = 3;
                        }
                        // Function, data bits, stop bits and check are fixed. Only -1 from the
                        // write counts as failure.
                        rs485.ucFunction = 0;
                        rs485.ucDataBits = 8;
                        rs485.ucStopBits = 1;
                        rs485.ucCheckOut = 0;
                        ret = QySDK.Net_ParkRS485Setup(qyCamId, ref rs485);
                        if (ret == -1)
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("设置串口参数失败", "提示", MessageBoxButtons.OK);
                            return false;
                        }
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("读取串口参数失败", "提示", MessageBoxButtons.OK);
                        return false;
                    }
                }
                else if (preCamera == 3)
                {
                    if (hxHandle == IntPtr.Zero)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("相机未连接", "提示", MessageBoxButtons.OK);
                        return false;
                    }
                    HxSDK.ICE_UART_PARAM rs485 = new HxSDK.ICE_UART_PARAM();
                    uint ret = HxSDK.ICE_IPCSDK_GetUARTCfg(hxHandle, ref rs485);
                    if (ret == 0)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("获取串口参数失败", "提示", MessageBoxButtons.OK);
                        return false;
                    }
                    // Changes only the first UART entry: the same rate code as family 2, enabled,
                    // mode 0, 8 data bits, 1 stop bit, parity 0 and screen mode 2. For this SDK a
                    // return of 0 means failure.
                    if (led.Name.Contains("A款") && rs485.uart_param[0].baudRate != 4)
                    {
                        rs485.uart_param[0].baudRate = 4;
                    }
                    else if (!led.Name.Contains("A款") && rs485.uart_param[0].baudRate != 3)
                    {
                        rs485.uart_param[0].baudRate = 3;
                    }
                    rs485.uart_param[0].uartEn = 1;
                    rs485.uart_param[0].uartWorkMode = 0;
                    rs485.uart_param[0].dataBits = 8;
                    rs485.uart_param[0].stopBits = 1;
                    rs485.uart_param[0].parity = 0;
                    rs485.uart_param[0].screen_mode = 2;
                    ret = HxSDK.ICE_IPCSDK_SetUARTCfg(hxHandle, ref rs485);
                    if (ret == 0)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("设置串口参数失败", "提示", MessageBoxButtons.OK);
                        return false;
                    }
                }
                else if (preCamera == 4)
                {
                    string openError;
                    if (!EnsureXltSdkHandle(currentModel.Ip, out openError))
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("相机未连接，" + openError, "提示", MessageBoxButtons.OK);
                        return false;
                    }
                    int targetBaud = led.Name.Contains("A款") ? 19200 : 9600;
                    int applyRet = -1;
                    int verifyRet = -1;
                    // The wrapper sets the rate and verifies it, returning both codes for the
                    // message.
                    if (xltClient == null || !xltClient.ConfigAndOpenSerial(targetBaud, out applyRet, out verifyRet))
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(string.Format("设置串口参数失败，ret={0}/{1}", applyRet, verifyRet), "提示", MessageBoxButtons.OK);
                        return false;
                    }
                }
                else if (preCamera == 5)
                {
                    if (deviceHandle == 0)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("相机未连接", "提示", MessageBoxButtons.OK);
                        return false;
                    }
                    uint targetBaud = (uint)(led.Name.Contains("A款") ? 19200 : 9600);
                    VzLPRSDK.VZ_SERIAL_PARAMETER sp = new VzLPRSDK.VZ_SERIAL_PARAMETER();
                    int ret = 0;
                    // Family 5 tolerates missing support: an SDK without the export, or -1 from
                    // the read or the write. With a 19200 target those cases continue, since the
                    // messages treat 19200 as port 0's default; with 9600 they stop and ask for
                    // manual setup.
                    try
                    {
                        ret = VzLPRSDK.VzLPRClient_GetSerialParameter(deviceHandle, 0, ref sp);
                    }
                    catch (EntryPointNotFoundException)
                    {
                        tip.Text = "[视捷485] 当前SDK无串口参数接口，按设备默认波特率发送";
                        return true;
                    }
                    if (ret == -1)
                    {
                        if (targetBaud == 19200)
                        {
                            tip.Text = "[视捷485] 设备不支持串口参数查询，已按默认串口0=19200继续";
                            return true;
                        }
                        DevExpress.XtraEditors.XtraMessageBox.Show("当前视捷固件不支持串口参数接口，且控制卡需要9600，请先在相机助手将串口0波特率改为9600后再测试", "提示", MessageBoxButtons.OK);
                        return false;
                    }
                    if (ret != 0)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(string.Format("读取串口参数失败，ret={0}", ret), "提示", MessageBoxButtons.OK);
                        return false;
                    }
                    sp.uBaudRate = targetBaud;
                    sp.uParity = 0;
                    sp.uDataBits = 8;
                    sp.uStopBit = 1;
                    // Writes the same fixed frame settings as family 1, with no read-back for this
                    // family.
                    ret = VzLPRSDK.VzLPRClient_SetSerialParameter(deviceHandle, 0, ref sp);
                    if (ret == -1)
                    {
                        if (targetBaud == 19200)
                        {
                            tip.Text = "[视捷485] 设备不支持串口参数写入，已按默认串口0=19200继续";
                            return true;
                        }
                        DevExpress.XtraEditors.XtraMessageBox.Show("当前视捷固件不支持串口参数写入，且控制卡需要9600，请先在相机助手中设置后再测试", "提示", MessageBoxButtons.OK);
                        return false;
                    }
                    if (ret != 0)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(string.Format("设置串口参数失败，ret={0}", ret), "提示", MessageBoxButtons.OK);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("设置串口参数错误", ex);
                return false;
            }
            return true;
        }
        #endregion

        #region 参数配置
        /// <summary>
        /// 保存配置
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Applies the platform configuration to the open device in the same steps for every
            // family. It checks the card and lane choices, fetches the device's settings from the
            // server by family code and serial text, writes the serial port with Set485, pushes
            // the MQTT and upload settings, and registers the camera with HttpHelper.Config. Any
            // failing step shows a message and stops, leaving earlier writes to the device in
            // place.
            if (ddlLed.SelectedIndex == -1)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("请选择控制卡类型", "提示", MessageBoxButtons.OK);
                return;
            }
            else if (ddlWay.SelectedIndex == -1)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("请选择车道", "提示", MessageBoxButtons.OK);
                return;
            }
            else if (preCamera == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("请先选择设备", "提示", MessageBoxButtons.OK);
                return;
            }
            else if (preCamera == 1)
            {
                if (deviceHandle == 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请先打开设备", "提示", MessageBoxButtons.OK);
                    return;
                }
                //从服务器拉取参数
                CameraResponse cameraResponse = HttpHelper.Param(GlobalData.UserName, GlobalData.UserToken, "ZS", txtSn.Text);
                // txtSn identifies the device to the server, so it must have been filled by
                // gridView1_RowClick for this device.
                if (!cameraResponse.Status)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("从服务器读取配置信息失败，" + cameraResponse.Message, "提示", MessageBoxButtons.OK);
                    return;
                }
                //设置485
                if (!Set485())
                {
                    return;
                }
                // Reads the current MQTT block into unmanaged memory and copies it back, so fields
                // not set below keep the device's values. The memory is freed on both the failure
                // and success paths.
                ZsSDK.MQTT_CONFIG_PARAM mqtt = new ZsSDK.MQTT_CONFIG_PARAM();
                var length = Marshal.SizeOf(mqtt);
                var ptr = Marshal.AllocHGlobal(length);
                Marshal.StructureToPtr(mqtt, ptr, true);
                //拉取相机MQTT参数
                var ret = ZsSDK.VzLPRClient_GetCameraConfig(deviceHandle, 0X4C0, 0, ptr, length);
                if (ret != 0)
                {
                    Marshal.FreeHGlobal(ptr);
                    DevExpress.XtraEditors.XtraMessageBox.Show("读取MQTT参数失败，请检测固件版本", "提示", MessageBoxButtons.OK);
                    return;
                }
                mqtt = (ZsSDK.MQTT_CONFIG_PARAM)Marshal.PtrToStructure(ptr, typeof(ZsSDK.MQTT_CONFIG_PARAM));
                Marshal.FreeHGlobal(ptr);

                mqtt.server_addr = cameraResponse.Data.server_addr;
                mqtt.server_port = cameraResponse.Data.server_port;
                mqtt.server_username = cameraResponse.Data.server_username;
                // Both passwords pass through ZsAesSDK.Encrypt before being stored in the block;
                // the other server fields are copied as received.
                mqtt.server_pwd = ZsAesSDK.Encrypt(cameraResponse.Data.server_pwd);
                mqtt.heart_interval = 10;
                mqtt.timeout = 5;
                mqtt.check_off_line = 1;
                mqtt.bigpic_enable = 1;
                mqtt.enable = 1;
                mqtt.mqtt_type = 1;
                mqtt.oss_addr = cameraResponse.Data.oss_addr;
                mqtt.oss_bucket = cameraResponse.Data.oss_bucket;
                mqtt.oss_id = 1;
                mqtt.oss_pwd = ZsAesSDK.Encrypt(cameraResponse.Data.oss_pwd);
                mqtt.oss_username = cameraResponse.Data.oss_username;

                length = Marshal.SizeOf(mqtt);
                ptr = Marshal.AllocHGlobal(length);
                Marshal.StructureToPtr(mqtt, ptr, true);
                //配置相机MQTT参数
                ret = ZsSDK.VzLPRClient_SetCameraConfig(deviceHandle, 0X4C1, 0, ptr, length);
                if (ret != 0)
                {
                    Marshal.FreeHGlobal(ptr);
                    DevExpress.XtraEditors.XtraMessageBox.Show("MQTT参数配置失败", "提示", MessageBoxButtons.OK);
                    return;
                }
                Marshal.FreeHGlobal(ptr);

                // The topic list is read, edited item by item, and written back; a read failure
                // asks for manual setup.
                ZsSDK.MQTT_TOPIC_LIST mqttTopic = new ZsSDK.MQTT_TOPIC_LIST();
                length = Marshal.SizeOf(mqttTopic);
                ptr = Marshal.AllocHGlobal(length);
                Marshal.StructureToPtr(mqttTopic, ptr, true);
                // 获取子流4主题
                ret = ZsSDK.VzLPRClient_GetCameraConfig(deviceHandle, 0x4BE, 0, ptr, length);
                if (ret != 0)
                {
                    Marshal.FreeHGlobal(ptr);
                    DevExpress.XtraEditors.XtraMessageBox.Show("配置MQTT主题失败，请手动配置", "提示", MessageBoxButtons.OK);
                    return;
                }
                List<ZsSDK.TOPIC_LIST_ITEM> list = new List<ZsSDK.TOPIC_LIST_ITEM>();
                mqttTopic = (ZsSDK.MQTT_TOPIC_LIST)Marshal.PtrToStructure(ptr, typeof(ZsSDK.MQTT_TOPIC_LIST));
                Marshal.FreeHGlobal(ptr);
                foreach (var item in mqttTopic.items)
                {
                    ZsSDK.TOPIC_LIST_ITEM data = item;
                    // Enables every topic except the four named below, which are disabled.
                    data.enable = 1;
                    // 停用指定主题
                    if (data.short_name == "quick_ivs_result" ||
                        data.short_name == "ivs_result_offline" ||
                        data.short_name == "offline_record" ||
                        data.short_name == "check_offline_record")
                    {
                        data.enable = 0;
                    }

                    // 统一主题路径前缀
                    if (!string.IsNullOrEmpty(data.pub) && data.pub.Contains("/message"))
                    {
                        // Keeps the topic from "/message" onward and puts "device/{sn}" in front.
                        // The doubled braces write a literal "{sn}", not a C# value. Example:
                        // "a/b/message/up" becomes "device/{sn}/message/up". A topic without
                        // "/message" is written back unchanged.
                        data.pub = $"device/{{sn}}{data.pub.Substring(data.pub.IndexOf("/message"))}";
                    }
                    // The sub topic gets the same rewrite as pub.
                    if (!string.IsNullOrEmpty(data.sub) && data.sub.Contains("/message"))
                    {
                        data.sub = $"device/{{sn}}{data.sub.Substring(data.sub.IndexOf("/message"))}";
                    }

                    list.Add(data);
                }


                // Replaces the array with the edited copies, because each item was changed as a
                // struct copy in data.
                mqttTopic.items = list.ToArray();
                length = Marshal.SizeOf(mqttTopic);
                ptr = Marshal.AllocHGlobal(length);
                Marshal.StructureToPtr(mqttTopic, ptr, true);
                ret = ZsSDK.VzLPRClient_SetCameraConfig(deviceHandle, 0x4BF, 0, ptr, length);
                Marshal.FreeHGlobal(ptr);
                if (ret != 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("配置MQTT主题失败，请手动配置", "提示", MessageBoxButtons.OK);
                    return;
                }

                // Registration request: park and lane from GlobalData, the card id picked by
                // ddlLed's index, the address and serial from the form, and camera_key from the
                // server reply. The Type number differs per family.
                ConfigRequest request = new ConfigRequest();
                request.ParkId = GlobalData.ParkId;
                // SelectedIndex maps straight into WayArray, which relies on FrmMaster_Load having
                // filled the combo in array order.
                request.WayId = GlobalData.WayArray[ddlWay.SelectedIndex].Id;
                request.Type = 1;
                request.Ip = txtIp.Text;
                request.CameraUser = "admin";
                request.CameraPass = "admin";
                request.Card = GlobalData.LedArray[ddlLed.SelectedIndex].Id;
                request.Sn = txtSn.Text;
                request.Encryption = cameraResponse.Data.camera_key;
                request.Token = GlobalData.UserToken;
                request.UserName = GlobalData.UserName;
                ConfigResponse response = HttpHelper.Config(request);
                if (response.Status)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("设置保存成功，请进行识别车牌测试进出", "提示", MessageBoxButtons.OK);
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(response.Message, "提示", MessageBoxButtons.OK);
                }
            }
            else if (preCamera == 2)
            {
                if (qyCamId == -1)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请先打开设备", "提示", MessageBoxButtons.OK);
                    return;
                }

                //从服务器拉取参数
                CameraResponse cameraResponse = HttpHelper.Param(GlobalData.UserName, GlobalData.UserToken, "QY", txtSn.Text);
                if (!cameraResponse.Status)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("从服务器读取配置信息失败，" + cameraResponse.Message, "提示", MessageBoxButtons.OK);
                    return;
                }

                //设置485
                if (!Set485())
                {
                    return;
                }

                // Reads the platform settings, overwrites them with the server values and with the
                // serial text as client and device name, then writes them back; only 0 counts as
                // success.
                QySDK.T_DevPlatform tagDevPlatformPar = new QySDK.T_DevPlatform();
                int ret = QySDK.Net_QueryDevPlatform(qyCamId, ref tagDevPlatformPar);
                if (ret != 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("查询参数失败", "提示", MessageBoxButtons.OK);
                    return;
                }

                tagDevPlatformPar.client_id = txtSn.Text;
                tagDevPlatformPar.device_name = txtSn.Text;
                tagDevPlatformPar.ext_username = cameraResponse.Data.server_username;
                tagDevPlatformPar.host = cameraResponse.Data.server_addr;
                tagDevPlatformPar.isEditWhite = 1;
                tagDevPlatformPar.isAloneUpImage = 0;
                tagDevPlatformPar.park_id = GlobalData.ParkId.ToString();
                tagDevPlatformPar.password = cameraResponse.Data.server_pwd;
                tagDevPlatformPar.port = (uint)cameraResponse.Data.server_port;
                tagDevPlatformPar.product_key = "QY";
                tagDevPlatformPar.pubtopic = "send";
                tagDevPlatformPar.subtopic = "Receive";
                tagDevPlatformPar.ucCamidType = 1;
                tagDevPlatformPar.ucEnable = 1;
                tagDevPlatformPar.ucHeartEnable = 1;
                tagDevPlatformPar.ucWorkMode = 5;
                tagDevPlatformPar.uiHeartTime = 5;
                tagDevPlatformPar.username = cameraResponse.Data.server_username;
                ret = QySDK.Net_DevPlatform(qyCamId, ref tagDevPlatformPar);
                if (ret != 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("设置MQTT参数失败", "提示", MessageBoxButtons.OK);
                    return;
                }


                // Upload settings follow the same read, overwrite, write pattern.
                QySDK.T_PushCloudParam tagPushCloudParamPar = new QySDK.T_PushCloudParam();
                ret = QySDK.Net_QueryPushCloudParam(qyCamId, ref tagPushCloudParamPar);
                if (ret != 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("查询OSS参数失败", "提示", MessageBoxButtons.OK);
                    return;
                }
                tagPushCloudParamPar.QiNiuYunBucket = cameraResponse.Data.oss_bucket;
                tagPushCloudParamPar.accesskeyid = cameraResponse.Data.oss_username;
                tagPushCloudParamPar.accesskeysecret = cameraResponse.Data.oss_pwd;
                tagPushCloudParamPar.bucketdomain = cameraResponse.Data.oss_addr;
                tagPushCloudParamPar.fullpush = 1;
                tagPushCloudParamPar.platepush = 1;
                tagPushCloudParamPar.protype = 1;
                tagPushCloudParamPar.pushtype = 0;
                ret = QySDK.Net_PushCloudParam(qyCamId, ref tagPushCloudParamPar);
                if (ret != 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("设置OSS参数失败", "提示", MessageBoxButtons.OK);
                    return;
                }
                ConfigRequest request = new ConfigRequest();
                request.ParkId = GlobalData.ParkId;
                request.WayId = GlobalData.WayArray[ddlWay.SelectedIndex].Id;
                request.Type = 3;
                request.Ip = txtIp.Text;
                request.CameraUser = "admin";
                request.CameraPass = "admin";
                request.Card = GlobalData.LedArray[ddlLed.SelectedIndex].Id;
                request.Sn = txtSn.Text;
                request.Encryption = cameraResponse.Data.camera_key;
                request.Token = GlobalData.UserToken;
                request.UserName = GlobalData.UserName;
                ConfigResponse response = HttpHelper.Config(request);
                if (response.Status)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("设置保存成功，请识别车牌测试进出", "提示", MessageBoxButtons.OK);
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(response.Message, "提示", MessageBoxButtons.OK);
                }
            }
            else if (preCamera == 3)
            {
                if (hxHandle == IntPtr.Zero)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请先打开设备", "提示", MessageBoxButtons.OK);
                    return;
                }
                //从服务器拉取参数
                CameraResponse cameraResponse = HttpHelper.Param(GlobalData.UserName, GlobalData.UserToken, "HX", txtSn.Text);
                if (!cameraResponse.Status)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("从服务器读取配置信息失败，" + cameraResponse.Message, "提示", MessageBoxButtons.OK);
                    return;
                }

                //设置485
                if (!Set485())
                {
                    return;
                }

                // For this SDK, the MQTT read and write succeed only when they return 1.
                HxSDK.T_MqttCfgParam tagMqttCfgParam = new HxSDK.T_MqttCfgParam();
                uint ret = HxSDK.ICE_IPCSDK_GetMqttCfg(hxHandle, ref tagMqttCfgParam);
                if (ret != 1)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("查询参数失败", "提示", MessageBoxButtons.OK);
                    return;
                }

                tagMqttCfgParam.aucOssDomain = cameraResponse.Data.oss_addr;
                tagMqttCfgParam.acAccessKey = cameraResponse.Data.oss_username;
                tagMqttCfgParam.acAccessSecret = cameraResponse.Data.oss_pwd;
                tagMqttCfgParam.acDomain = cameraResponse.Data.server_addr;
                tagMqttCfgParam.iPort = cameraResponse.Data.server_port;
                tagMqttCfgParam.acUserName = cameraResponse.Data.server_username;
                tagMqttCfgParam.acPassword = cameraResponse.Data.server_pwd;
                tagMqttCfgParam.aucParkId = GlobalData.ParkId.ToString();
                tagMqttCfgParam.iMqttEn = 1;
                tagMqttCfgParam.iProtoType = 2;
                tagMqttCfgParam.iCamIdType = 0;
                tagMqttCfgParam.interval = 30;
                tagMqttCfgParam.iMaxSendCnt = 3;
                tagMqttCfgParam.iPostIoInStatEn = 1;
                tagMqttCfgParam.iPostFullEn = 1;
                tagMqttCfgParam.iPostCloseupEn = 0;
                tagMqttCfgParam.iPostUart1DataEn = 1;
                tagMqttCfgParam.iTimeOut = 5;
                tagMqttCfgParam.iOssEn = 1;
                tagMqttCfgParam.iAuthEn = 1;
                // Sets entries 0 and 1 only when the array has more than one and more than two
                // entries respectively.
                if (tagMqttCfgParam.ioInNum.Length > 1)
                {
                    tagMqttCfgParam.ioInNum[0] = 1;
                }
                if (tagMqttCfgParam.ioInNum.Length > 2)
                {
                    tagMqttCfgParam.ioInNum[1] = 1;
                }
                ret = HxSDK.ICE_IPCSDK_SetMqttCfg(hxHandle, ref tagMqttCfgParam);
                if (ret != 1)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("设置MQTT参数失败", "提示", MessageBoxButtons.OK);
                    return;
                }
                // Same request as the other families, apart from Type and the camera password
                // field.
                ConfigRequest request = new ConfigRequest();
                request.ParkId = GlobalData.ParkId;
                request.WayId = GlobalData.WayArray[ddlWay.SelectedIndex].Id;
                request.Type = 2;
                request.Ip = txtIp.Text;
                request.CameraUser = "admin";
                request.CameraPass = "123456";
                request.Card = GlobalData.LedArray[ddlLed.SelectedIndex].Id;
                request.Sn = txtSn.Text;
                request.Encryption = cameraResponse.Data.camera_key;
                request.Token = GlobalData.UserToken;
                request.UserName = GlobalData.UserName;
                ConfigResponse response = HttpHelper.Config(request);
                if (response.Status)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("设置保存成功，请识别车牌测试进出", "提示", MessageBoxButtons.OK);
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(response.Message, "提示", MessageBoxButtons.OK);
                }
            }
            else if (preCamera == 4 || preCamera == 5)
            {
                if (preCamera == 4 && xltClient == null)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请先打开设备", "提示", MessageBoxButtons.OK);
                    return;
                }
                if (preCamera == 5 && deviceHandle == 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("请先打开设备", "提示", MessageBoxButtons.OK);
                    return;
                }
                // Families 4 and 5 share one flow. They differ in the product code sent to the
                // server, the Type number, and the route used for the MQTT settings.
                string productType = preCamera == 4 ? "XLT" : "SJ";
                int typeNo = preCamera == 4 ? 9 : 8;
                CameraResponse cameraResponse = HttpHelper.Param(GlobalData.UserName, GlobalData.UserToken, productType, txtSn.Text);
                // Unlike the earlier branches, this one also checks for a null reply and missing
                // Data before using them.
                if (cameraResponse == null)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("从服务器读取配置信息失败，返回为空", "提示", MessageBoxButtons.OK);
                    return;
                }
                if (!cameraResponse.Status)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("从服务器读取配置信息失败，" + cameraResponse.Message, "提示", MessageBoxButtons.OK);
                    return;
                }
                if (cameraResponse.Data == null)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("从服务器读取配置信息失败，缺少Data数据", "提示", MessageBoxButtons.OK);
                    return;
                }
                if (!Set485())
                {
                    return;
                }
                // Family 4 uploads through XltIniUpload and family 5 posts to the device's CGI;
                // either failure stops before registration.
                if (preCamera == 4)
                {
                    string sdkMqttError;
                    if (!ConfigureXltMqttBySdk(cameraResponse.Data, out sdkMqttError))
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("信路通MQTT参数下发失败：" + sdkMqttError, "提示", MessageBoxButtons.OK);
                        return;
                    }
                }
                if (preCamera == 5)
                {
                    string sjMqttError;
                    if (!ConfigureSjMqttByCgi(cameraResponse.Data, out sjMqttError))
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("视捷MQTT参数下发失败：" + sjMqttError, "提示", MessageBoxButtons.OK);
                        return;
                    }
                }
                ConfigRequest request = new ConfigRequest();
                request.ParkId = GlobalData.ParkId;
                request.WayId = GlobalData.WayArray[ddlWay.SelectedIndex].Id;
                request.Type = typeNo;
                request.Ip = txtIp.Text;
                request.CameraUser = "admin";
                request.CameraPass = "admin";
                request.Card = GlobalData.LedArray[ddlLed.SelectedIndex].Id;
                request.Sn = txtSn.Text;
                request.Encryption = cameraResponse.Data.camera_key;
                request.Token = GlobalData.UserToken;
                request.UserName = GlobalData.UserName;
                ConfigResponse response = HttpHelper.Config(request);
                if (response.Status)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("设置保存成功，请识别车牌测试进出", "提示", MessageBoxButtons.OK);
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(response.Message, "提示", MessageBoxButtons.OK);
                }
            }
        }
        #endregion
        #region 相机加解密
        /// <summary>
        /// 臻识加密
        /// </summary>
        /// <returns></returns>
        private bool Zs_Encode()
        {
            // Switches an open family 1 device to encrypted mode. It reads the device's encryption
            // state, stops if encryption is already active, and fetches a key for this serial from
            // the server. It passes the key through ZsAesSDK.Encrypt, selects the first method
            // whose name contains aes, and sets the new key. Nothing is written when the device
            // reports no methods.
            bool result = true;
            try
            {
                //设置秘钥
                //校验相机是否加密
                ZsSDK.VZ_LPRC_ACTIVE_ENCRYPT enCrypt = new ZsSDK.VZ_LPRC_ACTIVE_ENCRYPT();
                // uActiveID 1 is read as encryption already active, matching the check in
                // Zs_Decode.
                ZsSDK.VzLPRClient_GetEMS(deviceHandle, ref enCrypt);
                if (enCrypt.uActiveID == 1)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("相机已经加密，请勿重复操作", "提示", MessageBoxButtons.OK);
                    return true;
                }
                //获取Q1秘钥
                KeyResponse response = HttpHelper.Encode(GlobalData.UserName, GlobalData.UserToken, "ZS", txtSn.Text);
                // A failed server call or a blank key stops before anything is written to the
                // device.
                if (!response.Status || string.IsNullOrWhiteSpace(response.Data.ToString()))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("设置加密错误：" + response.Message, "提示", MessageBoxButtons.OK);
                    return true;
                }
                int index = 0;
                //Q1加密
                string key = ZsAesSDK.Encrypt(response.Data.ToString());
                if (enCrypt.uSize != 0)
                {
                    // index stays 0 if no method name contains aes.
                    for (int i = 0; i < enCrypt.uSize; i++)
                    {
                        if (enCrypt.oEncrpty[i].sName.ToString().ToLower().Contains("aes"))
                        {
                            index = i;
                            break;
                        }
                    }
                    // The SDK calls take unmanaged ANSI copies of the current password and the new
                    // key. Both are freed after use, and the early return frees the one allocated
                    // so far.
                    var name = Marshal.StringToHGlobalAnsi("123456789");
                    var ret = ZsSDK.VzLPRClient_SetEncrypt(deviceHandle, name, (uint)index);
                    if (ret != 0)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("设置加密方式失败，请检查密码是否正确", "提示", MessageBoxButtons.OK);
                        Marshal.FreeHGlobal(name);
                        return false;
                    }

                    var key1 = Marshal.StringToHGlobalAnsi(key);
                    ret = ZsSDK.VzLPRClient_ChangeEncryptKey(deviceHandle, name, key1);
                    if (ret != 0)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("设置密码失败，请检查密码是否正确", "提示", MessageBoxButtons.OK);
                        result = false;
                    }
                    Marshal.FreeHGlobal(name);
                    Marshal.FreeHGlobal(key1);
                }

            }
            catch (Exception ex)
            {
                LogHelper.Error("相机加密错误", ex);
                result = false;
            }

            return result;
        }
        /// <summary>
        /// 臻识解密
        /// </summary>
        /// <returns></returns>
        private bool Zs_Decode()
        {
            // Reverses Zs_Encode. It requires encryption to be active, fetches this serial's key
            // from the server, and uses its Base64 form as the current password. It then selects
            // the method named none and sets the password back to a fixed value. Returns true only
            // when both SDK calls succeed; with no methods reported it returns false without a
            // message.
            bool result = false;
            //校验相机是否加密
            ZsSDK.VZ_LPRC_ACTIVE_ENCRYPT enCrypt = new ZsSDK.VZ_LPRC_ACTIVE_ENCRYPT();
            ZsSDK.VzLPRClient_GetEMS(deviceHandle, ref enCrypt);
            if (enCrypt.uActiveID != 1)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("相机未加密", "提示", MessageBoxButtons.OK);
                return false;
            }
            //获取Q1秘钥
            KeyResponse response = HttpHelper.Decode(GlobalData.UserName, GlobalData.UserToken, "ZS", txtSn.Text);
            if (!response.Status || string.IsNullOrWhiteSpace(response.Data.ToString()))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("解密错误：" + response.Message, "提示", MessageBoxButtons.OK);
                return false;
            }
            // Turns the key text into bytes with the system default code page and then into
            // Base64; the device receives this encoded form as the current password.
            var desByte = Encoding.Default.GetBytes(response.Data.ToString());
            var key = Convert.ToBase64String(desByte);
            int index = 0;
            if (enCrypt.uSize != 0)
            {
                for (int i = 0; i < enCrypt.uSize; i++)
                {
                    // index stays 0 if no method name contains none.
                    if (enCrypt.oEncrpty[i].sName.ToString().ToLower().Contains("none"))
                    {
                        index = i;
                        break;
                    }
                }
                var name = Marshal.StringToHGlobalAnsi(key);
                var ret = ZsSDK.VzLPRClient_SetEncrypt(deviceHandle, name, (uint)index);
                if (ret != 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("解密失败，请确认相机是否加密", "提示", MessageBoxButtons.OK);
                    Marshal.FreeHGlobal(name);
                    return false;
                }
                var secret = Marshal.StringToHGlobalAnsi("123456789");
                ret = ZsSDK.VzLPRClient_ChangeEncryptKey(deviceHandle, name, secret);
                if (ret != 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("重置密码失败，请确认相机是否加密", "提示", MessageBoxButtons.OK);
                    result = false;
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("相机解密成功", "提示", MessageBoxButtons.OK);
                    result = true;
                }
                Marshal.FreeHGlobal(name);
                Marshal.FreeHGlobal(secret);
            }
            return result;
        }

        /// <summary>
        /// Shows the requirement hint for the chosen family; index 2 clears it.
        /// </summary>
        private void ddlType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlType.SelectedIndex == 0)
            {
                deviceTip.Text = "*臻识固件版本不能低于20250214";
            }
            else if (ddlType.SelectedIndex == 1)
            {
                deviceTip.Text = "*芊熠相机型号必须为S8或S9";
            }
            else if (ddlType.SelectedIndex == 3)
            {
                deviceTip.Text = "*信路通通过SDK搜索，可快速发现同网段设备";
            }
            else if (ddlType.SelectedIndex == 4)
            {
                deviceTip.Text = "*视捷通过SDK广播搜索，随后自动校验连通性";
            }
            else
            {
                deviceTip.Text = "";
            }
        }
        /// <summary>
        /// 加密
        /// </summary>
        private void btnEncode_Click(object sender, EventArgs e)
        {
            // Only family 1 has an encryption route; for the other families the handler does
            // nothing. FrmMaster_Load hides this button.
            if (preCamera == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("请先选择设备", "提示", MessageBoxButtons.OK);
                return;
            }
            else if (preCamera == 1)
            {
                Zs_Encode();
            }
        }
        /// <summary>
        /// 解密
        /// </summary>
        private void btnDecode_Click(object sender, EventArgs e)
        {
            if (preCamera == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("请先选择设备", "提示", MessageBoxButtons.OK);
                return;
            }
            else if (preCamera == 1)
            {
                // After a successful device decryption, asks the server to clear its stored key
                // for this serial. A failure there is reported, but the device stays decrypted.
                var result = Zs_Decode();
                if (result)
                {
                    KeyResponse response = HttpHelper.ClearCode(GlobalData.UserName, GlobalData.UserToken, "ZS", txtSn.Text);
                    if (!response.Status)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("清除加密信息错误，请联系管理员：" + response.Message, "提示", MessageBoxButtons.OK);
                        return;
                    }
                }
            }
        }
        #endregion
    }
}
