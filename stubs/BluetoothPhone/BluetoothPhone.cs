/*
 * Stand-in for the Bluetooth radio and the paired phone, which this machine does not have. It is
 * exported to MEF as IBlueTooth and implements only what the program calls. The paired phones are
 * read from devices.txt beside this assembly, one "name;address;operator;battery;signal" line
 * each. A connected phone watches the Calls folder beside this assembly, so calls can be played
 * by hand:
 *   incoming.txt holding a number - the phone rings with that caller;
 *   answered.txt                  - the far side answers the outgoing call;
 *   ended.txt                     - the far side hangs up.
 * Each file is read and deleted; an incoming.txt still empty or locked is read again when it
 * changes. Dialling makes an outgoing call to the dialled number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using BTPhone.Contracts;
using BTPhone.Contracts.Bluetooth;

namespace BluetoothPhone
{
    [Export(typeof(IBlueTooth))]
    public class BlueToothStandIn : IBlueTooth, IDisposable
    {
        readonly Dictionary<string, HandsFreeStandIn> services = new Dictionary<string, HandsFreeStandIn>();
        bool ready = true;

        internal static string Folder
        {
            get { return Path.GetDirectoryName(typeof(BlueToothStandIn).Assembly.Location); }
        }

        public bool IsBluetoothReady { get { return ready; } }

        public void StartBluetooth()
        {
            SetReady(true);
        }

        /// <summary>
        /// Stopping the radio drops every connection.
        /// </summary>
        public void StopBluetooth()
        {
            foreach (var s in services.Values)
                s.Disconnect();
            SetReady(false);
        }

        void SetReady(bool value)
        {
            ready = value;
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("IsBluetoothReady"));
        }

        /// <summary>
        /// Read from devices.txt on every call; the Tag of each device is its line's fields.
        /// </summary>
        public DeviceInfo[] PairedDevices
        {
            get
            {
                string file = Path.Combine(Folder, "devices.txt");
                if (!File.Exists(file))
                    return new DeviceInfo[0];
                return File.ReadAllLines(file)
                    .Where(l => l.Trim().Length > 0 && !l.TrimStart().StartsWith("#"))
                    .Select(l => l.Split(';').Select(f => f.Trim()).ToArray())
                    .Select(f => new DeviceInfo(f[0], f[1].Split(':').Select(b => Convert.ToByte(b, 16)).ToArray(), 0x02, 0x0c, f))
                    .ToArray();
            }
        }

        /// <summary>
        /// Each phone offers only the hands-free profile; one service per phone is kept, so the
        /// same connection is handed out again.
        /// </summary>
        public IBTService GetService(DeviceInfo di, ServiceClasses serviceClass)
        {
            if (serviceClass != ServiceClasses.Handsfree && serviceClass != ServiceClasses.Handsfree_AG)
                return null;
            HandsFreeStandIn s;
            if (!services.TryGetValue(di.Name, out s))
                services[di.Name] = s = new HandsFreeStandIn(this, di);
            return s;
        }

        public T GetService<T>(DeviceInfo di, ServiceClasses serviceClass) where T : class, IBTService
        {
            return GetService(di, serviceClass) as T;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            foreach (var s in services.Values)
                s.Disconnect();
        }
    }

    public class HandsFreeStandIn : IBTHFPService
    {
        enum CallState { Idle, Ringing, Dialing, Active }

        readonly BlueToothStandIn radio;
        CallState state;
        FileSystemWatcher watcher;
        bool connected;
        string callerNumber;
        readonly object callFileLock = new object();

        internal HandsFreeStandIn(BlueToothStandIn radio, DeviceInfo device)
        {
            this.radio = radio;
            Device = device;
        }

        public DeviceInfo Device { get; private set; }

        public ServiceClasses ServiceClass { get { return ServiceClasses.Handsfree; } }

        public bool IsConnected { get { return connected; } }

        /// <summary>
        /// Fails with BTException while the radio is off or when the phone is no longer paired.
        /// The phone's readings come from its devices.txt line.
        /// </summary>
        public void Connect()
        {
            if (connected)
                return;
            if (!radio.IsBluetoothReady)
                throw new BTException("Bluetooth is off.");
            DeviceInfo paired = radio.PairedDevices.FirstOrDefault(d => d.Name == Device.Name);
            if (paired == null)
                throw new BTException("The phone '" + Device.Name + "' is not paired.");
            string[] f = (string[])paired.Tag;
            NetworkOperatorName = f.Length > 2 ? f[2] : "";
            BatteryCharge = f.Length > 3 ? int.Parse(f[3]) : 0;
            SignalStrength = f.Length > 4 ? int.Parse(f[4]) : 0;
            string calls = Path.Combine(BlueToothStandIn.Folder, "Calls");
            Directory.CreateDirectory(calls);
            watcher = new FileSystemWatcher(calls);
            watcher.Created += (s, e) => ReadCallFile(e.FullPath);
            watcher.Changed += (s, e) => ReadCallFile(e.FullPath);
            watcher.EnableRaisingEvents = true;
            connected = true;
            OnPropertyChanged("IsConnected");
            foreach (string file in Directory.GetFiles(calls))
                ReadCallFile(file);
        }

        public void Disconnect()
        {
            if (!connected)
                return;
            watcher.Dispose();
            watcher = null;
            EndCall();
            connected = false;
            OnPropertyChanged("IsConnected");
        }

        /// <summary>
        /// Runs on every watcher event; a file still locked, or an incoming.txt still empty, is
        /// left for the next event. The lock lets only one event take a file.
        /// </summary>
        void ReadCallFile(string path)
        {
            string name = Path.GetFileName(path).ToLowerInvariant();
            string text;
            lock (callFileLock)
            {
                try
                {
                    text = File.ReadAllText(path).Trim();
                    if (text.Length == 0 && name == "incoming.txt")
                        return;
                    File.Delete(path);
                }
                catch (IOException)
                {
                    return; // still being written, or taken already
                }
            }
            switch (name)
            {
                case "incoming.txt":
                    if (state == CallState.Idle)
                    {
                        SetCallerNumber(text);
                        state = CallState.Ringing;
                        Raise(IncomingCall);
                    }
                    break;
                case "answered.txt":
                    if (state == CallState.Dialing)
                    {
                        state = CallState.Active;
                        Raise(CallAnswered);
                    }
                    break;
                case "ended.txt":
                    EndCall();
                    break;
            }
        }

        public void AnswerCall()
        {
            if (state != CallState.Ringing)
                return;
            state = CallState.Active;
            Raise(CallAnswered);
        }

        public void CancelCall()
        {
            EndCall();
        }

        /// <summary>
        /// Turns a ringing call away.
        /// </summary>
        public void HoldIncomingCall()
        {
            if (state == CallState.Ringing)
                EndCall();
        }

        public void Dial(string num)
        {
            if (!connected)
                throw new BTException("The phone is not connected.");
            if (state != CallState.Idle)
                return;
            SetCallerNumber(num);
            state = CallState.Dialing;
            Raise(OutcomingCall);
        }

        void EndCall()
        {
            if (state == CallState.Idle)
                return;
            state = CallState.Idle;
            Raise(CallEnded);
        }

        void SetCallerNumber(string num)
        {
            callerNumber = num;
            OnPropertyChanged("CallerNumber");
        }

        /// <summary>
        /// The number of the other side of the current or last call.
        /// </summary>
        public string CallerNumber { get { return callerNumber; } }

        public string NetworkOperatorName { get; private set; }

        public int BatteryCharge { get; private set; }

        public int SignalStrength { get; private set; }

        void Raise(EventHandler h)
        {
            if (h != null)
                h(this, EventArgs.Empty);
        }

        void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        public event EventHandler IncomingCall;

        public event EventHandler CallEnded;

        public event EventHandler CallAnswered;

        public event EventHandler OutcomingCall;

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
