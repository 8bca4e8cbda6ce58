/*
 * Parses a device's discovery string into typed fields and exposes them as properties that raise
 * PropertyChanged for data binding. The constructor keeps the raw string and sets IsValid from
 * ParseDeviceInfo, which splits the string on '-' and fills the address, type, serial, model and
 * versions by position. GetQCInfo can later query a connected Pmm with "qc;" to fill the CPLD,
 * DSP, VPMM, IPMM and calibration fields. Parsing and the QC query write the public m_ fields
 * directly, so they raise no PropertyChanged. Only the property setters notify.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace PmmDriver
{
    public class DeviceInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the raw discovery string. Setting it does not parse again, so the parsed fields
        /// keep their earlier values.
        /// </summary>
        public string StatusData
        {
            get
            {
                return this.m_PmmDeviceInfo;
            }
            set
            {
                this.m_PmmDeviceInfo = value;
                this.OnPropertyChanged();
            }
        }
        public bool IsInBFmode
        {
            get
            {
                return this.m_IsInBFmode;
            }
            set
            {
                this.m_IsInBFmode = value;
                this.OnPropertyChanged();
            }
        }
        public bool IsSimulator
        {
            get
            {
                return this.m_IsSimulator;
            }
            set
            {
                this.m_IsSimulator = value;
                this.OnPropertyChanged();
            }
        }
        public bool IsValid
        {
           get
           {
               return this.m_IsValid;
           }
            set
            {
                this.m_IsValid = value;
                this.OnPropertyChanged();
            }
        }
        public string IPaddress
        {
            get
            {
                return this.m_IPaddress;
            }
            set
            {
                this.m_IPaddress = value;
                this.OnPropertyChanged();
            }
        }
        public string DeviceType
        {
            get
            {
                return this.m_DeviceType;
            }
            set
            {
                this.m_DeviceType = value;
                this.OnPropertyChanged();
            }
        }
        public string SN
        {
            get
            {
                return this.m_SN;
            }
            set
            {
                this.m_SN = value;
                this.OnPropertyChanged();
            }
        }
        public string Model
        {
            get
            {
                return this.m_Model;
            }
            set
            {
                this.m_Model = value;
                this.OnPropertyChanged();
            }
        }

        public string FirmwareVer
        {
            get
            {
                return this.m_FirmwareVer;
            }
            set
            {
                this.m_FirmwareVer = value;
                this.OnPropertyChanged();
            }
        }
        public string BootloaderVer
        {
            get
            {
                return this.m_BootloaderVer;
            }
            set
            {
                this.m_BootloaderVer = value;
                this.OnPropertyChanged();
            }
        }
        public string CpldVer
        {
            get
            {
                return this.m_CpldVer;
            }
            set
            {
                this.m_CpldVer = value;
                this.OnPropertyChanged();
            }
        }
        public string DspVer
        {
            get
            {
                return this.m_DspVer;
            }
            set
            {
                this.m_DspVer = value;
                this.OnPropertyChanged();
            }
        }
        public string VpmmVer
        {
            get
            {
                return this.m_VpmmVer;
            }
            set
            {
                this.m_VpmmVer = value;
                this.OnPropertyChanged();
            }
        }
        public string IpmmVer
        {
            get
            {
                return this.m_IpmmVer;
            }
            set
            {
                this.m_IpmmVer = value;
                this.OnPropertyChanged();
            }
        }
        public string CalDate
        {
            get
            {
                return this.m_CalDate;
            }
            set
            {
                this.m_CalDate = value;
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// PmmDeviceInfo must not be null, because parsing calls Split on it. IsValid ends false
        /// when the string has fewer than two parts or its type is neither PMM nor BF.
        /// </summary>
        public DeviceInfo(string PmmDeviceInfo)
        {
            m_PmmDeviceInfo = PmmDeviceInfo;
            m_IsValid = ParseDeviceInfo();

        }
        /// <summary>
        /// Runs the same steps as ParseDeviceInfo below. It rewrites the same fields from
        /// m_PmmDeviceInfo and returns whether the type was recognised.
        /// </summary>
        public bool ParseDeviceName()
        {
            string[] words = Array.ConvertAll(m_PmmDeviceInfo.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries), p => p.Trim());

            if (words.Length < 2)
            {
                return false;
            }

            m_DeviceType = words[1];
            m_IPaddress = words[0];

            if (m_DeviceType == "PMM")
            {
                m_IsInBFmode = false;
                if (words.Length >= 6 && words[2] != "Simulator")
                {
                    m_IsSimulator = false;
                    m_SN = words[2];
                    m_Model = words[3];
                    m_FirmwareVer = words[4];
                    m_BootloaderVer = words[5];
                }
                else if (words.Length >= 4 && words[2] == "Simulator")
                {
                    m_IsSimulator = true;
                    m_SN = words[2];
                    m_Model = "";
                    m_FirmwareVer = words[3];
                    m_BootloaderVer = "";
                }
            }
            else if (m_DeviceType == "BF")
            {
                if (words.Length < 3)
                {
                    return false;
                }
                m_IsInBFmode = true;
                m_SN = words[2];
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Expected layouts: a normal unit is address-PMM-serial-model-firmware-bootloader, a
        /// simulator is address-PMM-Simulator-firmware, and a unit in bootloader mode is
        /// address-BF-serial.
        /// </summary>
        public bool ParseDeviceInfo()
        {
            // Empty parts are dropped and each part is trimmed. A value that itself contains '-'
            // therefore shifts every later position.
            string[] words = Array.ConvertAll(m_PmmDeviceInfo.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries), p => p.Trim());

            if (words.Length < 2)
            {
                return false;
            }

            m_DeviceType = words[1];
            m_IPaddress = words[0];

            if (m_DeviceType == "PMM")
            {
                m_IsInBFmode = false;
                // A PMM entry too short for either branch, meaning four or five parts for a unit
                // or three for a simulator, still returns true but leaves serial, model and
                // versions as they were.
                if (words.Length >= 6 && words[2] != "Simulator")
                {
                    m_IsSimulator = false;
                    m_SN = words[2];
                    m_Model = words[3];
                    m_FirmwareVer = words[4];
                    m_BootloaderVer = words[5];
                }
                else if (words.Length >= 4 && words[2] == "Simulator")
                {
                    m_IsSimulator = true;
                    m_SN = words[2];
                    // The serial becomes the literal word Simulator. Model and bootloader are
                    // blanked, since this layout carries neither.
                    m_Model = "";
                    m_FirmwareVer = words[3];
                    m_BootloaderVer = "";
                }
            }
            else if (m_DeviceType == "BF")
            {
                // BF entries need at least three parts. Only address, type and serial are read,
                // and IsSimulator keeps whatever value it had.
                if (words.Length < 3)
                {
                    return false;
                }
                m_IsInBFmode = true;
                m_SN = words[2];
            }
            else
            {
                // Any other type returns false, even though address and type were already written
                // above.
                return false;
            }
            return true;
        }
        /// <summary>
        /// The reply is cut at its first '|' and then split on ',' into key:value items, read by
        /// position: serial, bootloader, firmware, CPLD, model, DSP, VPMM, IPMM and calibration
        /// date. With fewer than nine items, no field changes.
        /// </summary>
        public void GetQCInfo(Pmm PmmObject)
        {
            // PmmObject and its m_Sock must be non-null. A disconnected socket skips the query
            // entirely.
            if (PmmObject.m_Sock.Connected)
            {
                string qcInfo = PmmObject.QueryPmm("qc;");
                qcInfo = qcInfo.Split(new char[] { '|' })[0];
                if (qcInfo.Length > 0)
                {
                    string[] words = Array.ConvertAll(qcInfo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), p => p.Trim());
                    if (words.Length >= 9)
                    {
                        // Each value is the text after the first ':' and before any second one. An
                        // item with no ':' throws IndexOutOfRangeException.
                        m_BootloaderVer = words[1].Split(new char[] { ':' })[1];
                        // A simulator keeps the serial and firmware taken from its discovery
                        // string, while its bootloader, model and other versions are still
                        // overwritten.
                        if (!m_IsSimulator)
                        {
                            m_SN = words[0].Split(new char[] { ':' })[1];
                            m_FirmwareVer = words[2].Split(new char[] { ':' })[1];
                        }
                        m_CpldVer = words[3].Split(new char[] { ':' })[1];
                        m_Model = words[4].Split(new char[] { ':' })[1];
                        m_DspVer = words[5].Split(new char[] { ':' })[1];
                        m_VpmmVer = words[6].Split(new char[] { ':' })[1];
                        m_IpmmVer = words[7].Split(new char[] { ':' })[1];
                        m_CalDate = words[8].Split(new char[] { ':' })[1];
                    }
                }
            }
            else
            {
                // Only these five fields are marked. Serial, model, firmware and bootloader keep
                // their parsed values.
                m_CpldVer = "ERROR";
                m_DspVer = "ERROR";
                m_VpmmVer = "ERROR";
                m_IpmmVer = "ERROR";
                m_CalDate = "ERROR";
            }
        }
        /// <summary>
        /// These public fields back the properties. Writing them directly, as the parsing methods
        /// do, skips PropertyChanged.
        /// </summary>
        public string m_PmmDeviceInfo;
        public bool m_IsInBFmode;
        public bool m_IsSimulator;
        public bool m_IsValid;
        public string m_IPaddress;
        public string m_DeviceType;
        public string m_SN;
        public string m_Model;
        public string m_FirmwareVer;
        public string m_BootloaderVer;
        public string m_CpldVer;
        public string m_DspVer;
        public string m_VpmmVer;
        public string m_IpmmVer;
        public string m_CalDate;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot lead to a null call. CallerMemberName supplies the
            // calling property's name.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
