/*
 * Picker is a modal WPF dialog that shows a row of PickerItem buttons, with an optional prompt, a
 * free-text entry box and a help button. It closes with DialogResult true and fills RetVal and
 * RetValStr when an item is clicked, OK is pressed, or Return is pressed in the entry box.
 * MsUdpDeviceDetector has DetectDevices create the UDP client and endpoints and then start a
 * BackgroundWorker that reads them. The worker broadcasts a fixed ASCII payload and collects
 * replies containing nameFlag until MaxSearchTime runs out or cancellation is requested. It raises
 * NewDeviceDetected for each new device and DeviceDetectionCompleted at the end, both on
 * thread-pool tasks, and each reply becomes a DallenoDeviceInfo.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using System.Net.Sockets;
using System.Net;

namespace PelneRix
{
    public partial class Picker : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns false and raises nothing when EqualityComparer&lt;T&gt;.Default finds the values
        /// equal; otherwise it stores the value, runs onChanged before PropertyChanged fires, and
        /// returns true. CallerMemberName fills propertyName with the calling property's name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The handler is copied into a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// helpVisible reports Visible only when this is non-empty. Because this is a plain field,
        /// assigning it raises no PropertyChanged, so it is meant to be set before the window is
        /// shown.
        /// </summary>
        public string HelpText = "";
        /// <summary>
        /// Copied into RetValStr when OK is clicked or Return is pressed in the entry box.
        /// </summary>
        public string EnterValue { get; set; } = "";
        public string MaxHeightStr { get; set; } = "600";
        public string MaxWidthStr { get; set; } = "1000";
        private string m_Prompt;
        /// <summary>
        /// Set to EnterValue by OK or Return, or to the clicked item's Text; cancelling leaves it
        /// unchanged.
        /// </summary>
        public string RetValStr;

        /// <summary>
        /// MinWidth is set before InitializeComponent, and Add later passes it to every PickerItem.
        /// DataContext = this makes the XAML bindings resolve against this window's own properties.
        /// </summary>
        public Picker(double minWidth = 200)
        {
            MinWidth = minWidth;
            InitializeComponent();
            DataContext = this;
            Owner = mg.GetActiveWindow();
        }
        /// <summary>
        /// Chains to the width constructor first so the window is built before Add appends items.
        /// </summary>
        public Picker(List<string> items, double minWidth = 200) : this(minWidth)
        {
            Add(items);
            ScrollViewer v = GetDescendantByType(Horizontal, typeof(ScrollViewer)) as ScrollViewer;
        }

        public string Prompt
        {
            get { return m_Prompt; }
            set { SetProperty(ref m_Prompt, value); }
        }
        /// <summary>
        /// Derived from m_Prompt on every read: it is true when the prompt is null or empty.
        /// </summary>
        public bool HidePrompt
        {
            get { return String.IsNullOrEmpty(m_Prompt); }
        }
        private ObservableCollection<PickerItem> m_Items = new ObservableCollection<PickerItem>();

        /// <summary>
        /// The setter replaces the whole collection and notifies. Add and AddStr append to
        /// whichever collection is current at the time.
        /// </summary>
        public ObservableCollection<PickerItem> Items
        {
            get
            {
                return m_Items;
            }
            set
            {
                SetProperty(ref m_Items, value);
            }
        }
        private object m_RetVal;
        /// <summary>
        /// An item click sets this to the item's RetVal, or to its Text when that RetVal is null.
        /// For example, the item built by Add at list index 3 yields a boxed int 3, which callers
        /// cast back with (int).
        /// </summary>
        public object RetVal
        {
            get
            {
                return m_RetVal;
            }
            set
            {
                SetProperty(ref m_RetVal, value);
            }

        }

        /// <summary>
        /// DialogResult false makes ShowDialog return false; RetVal and RetValStr keep their
        /// previous values.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        /// <summary>
        /// The OK path sets RetValStr but leaves RetVal untouched, so callers read the typed text
        /// from RetValStr.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            RetValStr = EnterValue;
            Close();
        }
        /// <summary>
        /// Measured on every read from the first ScrollViewer found inside Horizontal: it is
        /// Visible whenever the viewport width differs from the content extent. The setter discards
        /// assigned values.
        /// </summary>
        public Visibility PageButtonsVisible
        {
            get
            {
                ScrollViewer v = GetDescendantByType(Horizontal, typeof(ScrollViewer)) as ScrollViewer;
                if (v.ActualWidth != v.ExtentWidth)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            set
            {
            }
        }
        /// <summary>
        /// Computed from HelpText on each read; the setter ignores values.
        /// </summary>
        public Visibility helpVisible {
            get {
                if (HelpText != "")
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
            set
            {
            }
        }

        /// <summary>
        /// PageRight scrolls the horizontal ScrollViewer by one viewport width; MoveLeft_Click does
        /// the same in the other direction.
        /// </summary>
        private void MoveRight_Click(object sender, RoutedEventArgs e)
        {
            ScrollViewer v = GetDescendantByType(Horizontal, typeof(ScrollViewer)) as ScrollViewer;
            v.PageRight();
        }

        private void MoveLeft_Click(object sender, RoutedEventArgs e)
        {
            ScrollViewer v = GetDescendantByType(Horizontal, typeof(ScrollViewer)) as ScrollViewer;
            v.PageLeft();
        }

        /// <summary>
        /// Empty strings are skipped, but i still advances, so each item's RetVal is its position
        /// in the input list. For example, ["a", "", "c"] yields item "a" with RetVal 0 and item
        /// "c" with RetVal 2.
        /// </summary>
        public void Add(List<string> Strings)
        {
            for (int i = 0; i < Strings.Count; i++)
            {
                if (Strings[i].Length > 0)
                    Items.Add(new PickerItem(Strings[i], i, MinWidth));
            }
        }
        /// <summary>
        /// Unlike Add, this keeps empty strings, and each item's RetVal is the string itself rather
        /// than an index.
        /// </summary>
        public void AddStr(List<string> Strings)
        {
            for (int i = 0; i < Strings.Count; i++)
            {
                Items.Add(new PickerItem(Strings[i], Strings[i], MinWidth));
            }
        }
        /// <summary>
        /// This has no change notification, so it must be set before the window is shown for the
        /// bound view to pick it up.
        /// </summary>
        public bool EnterBoxVisible { get; set; } = false;

        /// <summary>
        /// Return behaves like OK: DialogResult is true, RetValStr is taken from EnterValue, and
        /// RetVal is not touched.
        /// </summary>
        private void EnterBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                DialogResult = true;
                RetValStr = EnterValue;
                Close();
            }
        }
        private void Item_Button_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the PickerItem it was generated for from Items.
            Button b = sender as Button;
            // get the button on which he clicked.  
            // so you can directly get this object through DataContext property  

            PickerItem t = b.DataContext as PickerItem;
            // Items built without a return object fall back to returning their display text.
            if (t.RetVal == null)
                RetVal = t.Text;
            else
                RetVal = t.RetVal;
            // RetValStr is always the displayed text, even when RetVal holds an index or another
            // object.
            RetValStr = t.Text;
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Widths are only known after the first render, so this is where the page buttons are
        /// shown when the content is wider than the viewport. It never hides them again.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            ScrollViewer v = GetDescendantByType(Horizontal, typeof(ScrollViewer)) as ScrollViewer;
            if (v.ActualWidth < v.ExtentWidth)
            {
                RightPageButton.Visibility = Visibility.Visible;
                LeftPageButton.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// A depth-first, pre-order search that returns the first visual whose exact runtime type
        /// equals type; subclasses do not match. It returns null when element is null or nothing
        /// matches.
        /// </summary>
        static public Visual GetDescendantByType(Visual element, Type type)
        {
            if (element == null)
            {
                return null;
            }
            if (element.GetType() == type)
            {
                return element;
            }

            Visual foundElement = null;
            // ApplyTemplate makes sure templated children exist before they are counted, so a
            // ScrollViewer inside a not-yet-templated control can still be found.
            if (element is FrameworkElement)
            {
                (element as FrameworkElement).ApplyTemplate();
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Visual visual =
                VisualTreeHelper.GetChild(element, i) as Visual;
                // A child that is not a Visual becomes null, and the recursive call returns null
                // for it, so the search moves on to the next sibling.
                foundElement = GetDescendantByType(visual, type);
                if (foundElement != null)
                {
                    break;
                }
            }

            return foundElement;
        }

        /// <summary>
        /// Shows HelpText in a modal HelpWindow; the picker stays open underneath it.
        /// </summary>
        private void OnHelpClick(object sender, RoutedEventArgs e)
        {
            HelpWindow dlg = new HelpWindow(HelpText);
            dlg.ShowDialog();
        }
    }
    /// <summary>
    /// Holds one picker button's data: the displayed text, the object handed back as Picker.RetVal,
    /// a minimum width and a text brush.
    /// </summary>
    public class PickerItem : INotifyPropertyChanged
    {

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        private string m_Text;
        private object m_RetVal;
        public double MinWidth { get; set; } = 200;
        private System.Windows.Media.Brush m_TextBrush = Brushes.Black;

        /// <summary>
        /// Text goes through its property, while item is written straight to the field; no one is
        /// subscribed yet in either case.
        /// </summary>
        public PickerItem(string str, object item, double minWidth = 200)
        {
            MinWidth = minWidth;
            Text = str;
            m_RetVal = item;
        }
        public string Text
        {
            get
            {
                return m_Text;
            }
            set
            {
                SetProperty(ref m_Text, value);
            }
        }
        public object RetVal
        {
            get
            {
                return m_RetVal;
            }
            set
            {
                SetProperty(ref m_RetVal, value);
            }
        }
        public Brush TextBrush
        {
            get
            {
                return m_TextBrush;
            }
            set
            {
                SetProperty(ref m_TextBrush, value);
            }
        }

    }

    /// <summary>
    /// Only one setup can run at a time across all instances, because of the static semaphore; each
    /// instance owns its own socket, worker and result list.
    /// </summary>
    public class MsUdpDeviceDetector
    {
        #region Variables
        /// <summary>
        /// Static, so it is shared by every detector. DetectDevices waits zero milliseconds on it,
        /// so an overlapping setup returns false instead of blocking. It guards only the setup, not
        /// the listening that follows.
        /// </summary>
        private static Semaphore _CommSemaphore = new Semaphore(1, 1);
        /// <summary>
        /// Bound to BroadcastTxPort in DetectDevices, used for both sending and receiving by the
        /// worker, and closed when the worker finishes.
        /// </summary>
        private UdpClient _BroadcastClient;
        /// <summary>
        /// Passed by ref to Receive, which overwrites it with each datagram's sender; the sender's
        /// address is read from it.
        /// </summary>
        private IPEndPoint _ReceiveEndPoint;
        private IPEndPoint _DestinationEndPoint;
        private BackgroundWorker _UdpDeviceBroadcastListener;
        /// <summary>
        /// Replaced with a new list at each setup and again when the worker starts. The list object
        /// is what DeviceDetectionCompleted handlers receive.
        /// </summary>
        private List<DallenoDeviceInfo> _DetectedDevices;
        /// <summary>
        /// Holds the task started by SafeDetectDevices; it is disposed when the worker completes.
        /// </summary>
        private Task _Task;
        #endregion

        #region Events
        public event EventHandler<DallenoDeviceInfo> NewDeviceDetected;
        public event EventHandler<List<DallenoDeviceInfo>> DeviceDetectionCompleted;
        #endregion

        #region Properties
        public bool IsBusy
        {
            get { return _UdpDeviceBroadcastListener.IsBusy; }
        }

        /// <summary>
        /// When true, the worker resets nameFlag to "BF" before listening; otherwise it uses
        /// whatever value nameFlag has.
        /// </summary>
        public bool IsSearchForBF;
        /// <summary>
        /// Set true when detection starts, and false when the worker completes or setup throws.
        /// </summary>
        public bool IsDetectDevicesRunning;
        public int MaxSearchTime;
        public int BroadcastTxPort;
        public int BroadcastRxPort;
        public string DeviceSerialNum;
        #endregion

        /// <summary>
        /// The substring a reply must contain to count as a device.
        /// </summary>
        public string nameFlag = "BF";
        #region Constructor
        /// <summary>
        /// Defaults: a 3000 ms search, sending from local port 8002 to port 8001.
        /// WorkerSupportsCancellation is enabled so that StopListener's CancelAsync is allowed.
        /// </summary>
        public MsUdpDeviceDetector(int maxSearchTime = 3000, bool bIsSearchForBF = false , int BroadcastTxPort = 8002, int BroadcastRxPort = 8001, string deviceSerialNum = "")
        {
            this.BroadcastTxPort = BroadcastTxPort;
            this.BroadcastRxPort = BroadcastRxPort;
            MaxSearchTime = maxSearchTime;
            IsSearchForBF = bIsSearchForBF;
            DeviceSerialNum = deviceSerialNum;
            _UdpDeviceBroadcastListener = new BackgroundWorker();
            _DetectedDevices = new List<DallenoDeviceInfo>();
            _UdpDeviceBroadcastListener.DoWork += ListenForUdpBroadcasts;
            _UdpDeviceBroadcastListener.RunWorkerCompleted += UdpDeviceBroadcastListener_RunWorkerCompleted;
            _UdpDeviceBroadcastListener.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Runs after ListenForUdpBroadcasts returns, whether it finished normally or was
        /// cancelled.
        /// </summary>
        private void UdpDeviceBroadcastListener_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsDetectDevicesRunning = false;
            _Task?.Dispose();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Runs DetectDevices on the thread pool so the caller does not block on socket setup; the
        /// bool result is discarded.
        /// </summary>
        public void SafeDetectDevices()
        {
            IsDetectDevicesRunning = true;
            _Task = Task.Factory.StartNew(() => DetectDevices());
        }
        public bool DetectDevices(IPAddress broadcastAddress = null)
        {
            IsDetectDevicesRunning = true;
            // Because of short-circuiting, WaitOne is not called when the worker is busy, so that
            // early return holds no semaphore count to release.
            if (_UdpDeviceBroadcastListener.IsBusy|| !_CommSemaphore.WaitOne(0))
                return false;

            _DetectedDevices = new List<DallenoDeviceInfo>();
            if (broadcastAddress == null)
                broadcastAddress = IPAddress.Broadcast;
            try
            {
                // Binding to BroadcastTxPort fixes the local source port, and device replies come
                // back to it.
                _BroadcastClient = new UdpClient(BroadcastTxPort);
                _BroadcastClient.EnableBroadcast = true;
                _DestinationEndPoint = new IPEndPoint(broadcastAddress, BroadcastRxPort);
                _ReceiveEndPoint = new IPEndPoint(IPAddress.Any, BroadcastRxPort);
                // Checked again because the worker may have changed state since the first test.
                if (_UdpDeviceBroadcastListener.IsBusy == false && _UdpDeviceBroadcastListener.CancellationPending == false)
                    _UdpDeviceBroadcastListener.RunWorkerAsync();
            }
            catch (SocketException se)
            {
                IsDetectDevicesRunning = false;
                mg.Log("DetectDevices(): Socket exception occurred while setting up broadcast for devices." + se.ToString());

            }
            catch (Exception e)
            {
                IsDetectDevicesRunning = false;
                mg.Log("DetectDevices(): Error occurred while setting up broadcast for devices. " + e.ToString());
            }
            // Released on every path that acquired it, including after a caught exception.
            _CommSemaphore.Release();
            return true;
        }

        /// <summary>
        /// Only requests a stop. The worker checks CancellationPending between rounds, so a pending
        /// Receive can delay the stop by up to its 1000 ms timeout.
        /// </summary>
        public void StopListener()
        {
            if (_UdpDeviceBroadcastListener.IsBusy)
                _UdpDeviceBroadcastListener.CancelAsync();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Each outer round sends the broadcast, on the first pass or once more than 2000 ms have
        /// passed since the last send, then sleeps 1000 ms. The inner loop then receives until a
        /// timeout exception or until MaxSearchTime ends it. For example, with 3000 ms it sends at
        /// about 0 ms, listens from about 1000 ms, and the loop stops once 3000 ms have passed.
        /// </summary>
        private void ListenForUdpBroadcasts(object sender, DoWorkEventArgs e)
        {
            string strDeviceIp = "";
            _DetectedDevices = new List<DallenoDeviceInfo>();
            string str;
            bool bSendMeg = true;
            if (IsSearchForBF)
                nameFlag = "BF";
            Stopwatch MaxTimeStopWatch = new Stopwatch();
            MaxTimeStopWatch.Start();
            Stopwatch ResendTimer = new Stopwatch();
            ResendTimer.Start();
            // After one second without data, Receive throws a SocketException instead of blocking
            // forever; that exception is how a quiet inner loop ends.
            _BroadcastClient.Client.ReceiveTimeout = 1000;
            while (!_UdpDeviceBroadcastListener.CancellationPending && MaxTimeStopWatch.ElapsedMilliseconds < MaxSearchTime)
            {
                try
                {
                    //Send out broadcast for device to call back
                    if (_BroadcastClient != null && (bSendMeg || ResendTimer.ElapsedMilliseconds > 2000))
                    {
                        byte[] sendBuffer = Encoding.ASCII.GetBytes("DALLENO");
                        _BroadcastClient.Send(sendBuffer, sendBuffer.Length, _DestinationEndPoint);

                        ResendTimer.Restart();
                        
                        bSendMeg = false;
                        Console.WriteLine("Sending DALLENO");
                        // The sleep counts against MaxSearchTime, so at least about 1000 ms of
                        // each search is spent not receiving.
                        Thread.Sleep(1000);
                    }

                    //Look for callback from device
                    while (_BroadcastClient != null && MaxTimeStopWatch.ElapsedMilliseconds < MaxSearchTime)
                    {
                        Console.WriteLine("Before receive");
                        // Blocks for up to ReceiveTimeout, and updates _ReceiveEndPoint to the
                        // sender of this datagram.
                        byte[] receivedBytes = _BroadcastClient.Receive(ref _ReceiveEndPoint);
                        if (receivedBytes.Length > 0)
                        {
                            str = Encoding.ASCII.GetString(receivedBytes);
                            Console.WriteLine("ReceiveData = " + str);
                            // string.Contains is an ordinal, case-sensitive test, so replies must
                            // contain nameFlag exactly.
                            if (str.Contains(nameFlag))
                            {
                                strDeviceIp = _ReceiveEndPoint.Address.ToString();
                                Console.WriteLine("IP ADDress = " + strDeviceIp);
                                // The raw text shown for the device has the form "ip  --  reply".
                                string s = strDeviceIp + "  --  " + str;
                                DallenoDeviceInfo pmmDevice = new DallenoDeviceInfo(s, strDeviceIp);
                                // With a serial filter, only a device whose m_SN equals
                                // DeviceSerialNum is reported. The break leaves only the inner
                                // loop, so the outer loop may resend and keep listening until time
                                // runs out.
                                if (!string.IsNullOrEmpty(DeviceSerialNum))
                                {
                                    if (pmmDevice.m_SN.Equals(DeviceSerialNum))
                                    {
                                        TriggerNewPmmDevice(pmmDevice);
                                        _DetectedDevices.Add(pmmDevice);
                                        break;
                                    }
                                }
                                else
                                {
                                    // Without a filter, devices are de-duplicated by IP string, so
                                    // repeated replies in one run are reported once.
                                    int iIndex = _DetectedDevices.FindIndex(d => d.m_IP.Equals(pmmDevice.m_IP));
                                    if (iIndex < 0)
                                    {
                                        _DetectedDevices.Add(pmmDevice);
                                        TriggerNewPmmDevice(pmmDevice);
                                    }
                                }

                            }
                        }
                        else
                            break;

                        if (MaxTimeStopWatch.ElapsedMilliseconds > MaxSearchTime)
                            break;
                    }


                }
                catch (SocketException se)
                {
                    // The code treats error code 10060 as the normal end of a quiet receive
                    // period, so this message can be logged once per round.
                    if (se.ErrorCode == 10060)
                        mg.Log("ListenForUdpBroadcasts(): No devices found within the timeout limit.");
                    else
                        mg.Log("ListenForUdpBroadcasts(): Socket exception occurred.");
                }
                catch (Exception)
                {
                    mg.Log("ListenForUdpBroadcasts(): Error occurred while broadcasting for PMM2 devices.");
                }

                // Checked after each round; e.Cancel marks the run as cancelled in
                // RunWorkerCompletedEventArgs.
                if (_UdpDeviceBroadcastListener.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
            }

            // Raised for both timeout and cancellation, before the socket is closed.
            TriggerDetectionCompleted(_DetectedDevices);

            if (_UdpDeviceBroadcastListener.CancellationPending)
            {
                e.Cancel = true;
                _BroadcastClient.Close();
                return;
            }

            _BroadcastClient.Close();
        }

        /// <summary>
        /// Handlers run on a thread-pool task, possibly while listening continues, so WPF handlers
        /// that touch controls need the dispatcher.
        /// </summary>
        private void TriggerNewPmmDevice(DallenoDeviceInfo pmmDevice)
        {
            Task.Factory.StartNew(() => NewDeviceDetected?.Invoke(this, pmmDevice));
        }

        /// <summary>
        /// The next run assigns a fresh list rather than clearing this one, so the list handed out
        /// here is not added to afterwards.
        /// </summary>
        private void TriggerDetectionCompleted(List<DallenoDeviceInfo> pmmDevices)
        {
            Task.Factory.StartNew(() => DeviceDetectionCompleted?.Invoke(this, pmmDevices));
        }
        #endregion
    }

    public class DallenoDeviceInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        public virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        string m_InfoString = "";
        /// <summary>
        /// Shows the serial number plus m_TimeSinceBoot (default "(0)") when m_SN is non-empty;
        /// otherwise it shows the raw "ip  --  reply" text.
        /// </summary>
        public string DisplayString
        {
            get
            {
                if (m_SN != "")
                    return m_SN + " " + m_TimeSinceBoot;
                else
                    return m_InfoString;
            }
        }

        public IPAddress m_IpAddress;
        public string m_SN = "";
        public string m_IP = "";
        public string m_TimeSinceBoot = "(0)";
        /// <summary>
        /// TryParse leaves m_IpAddress null when ip is not a valid address; m_IP keeps the string
        /// either way.
        /// </summary>
        public DallenoDeviceInfo(string str, string ip)
        {
            m_InfoString = str;
            m_IP = ip;
            IPAddress.TryParse(ip, out m_IpAddress);
        }
    }
}
