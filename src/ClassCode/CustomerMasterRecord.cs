/*
 * Holds one customer's master data as change-notifying properties and stores such records as
 * pipe-delimited lines in a text file inside a subfolder of the Documents library.
 * WriteCustomerMaster appends one line per call, so the same customer can appear on several lines.
 * ReadSingleCustomerMaster scans every line and keeps the last match, so the most recently
 * appended line for a number is the one returned. Each file method first opens the subfolder, or
 * creates it if it is missing, so even a lookup creates the folder. CheckFileExists and CreateFile
 * let a caller make sure the file exists before reading, because GetFileAsync throws when it is
 * absent.
 */
using System;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.Storage.Streams;

namespace FTPFileProcessing.ClassCode
{
    internal class CustomerMasterRecord : ViewModelBase
    {
        #region Properties
        /// <summary>
        /// Every property below follows one pattern. The setter returns early when the new value
        /// equals the stored one, so RaisePropertyChanged fires only on a real change, and the name
        /// string passed must match the property name for bindings to update.
        /// </summary>
        private long _CustomerNumber = 0;
        public long CustomerNumber
        {
            get { return _CustomerNumber; }
            set
            {
                if (_CustomerNumber == value) return;
                _CustomerNumber = value;
                base.RaisePropertyChanged("CustomerNumber");
            }
        }

        private string _FirstName = "";
        public string FirstName
        {
            get { return _FirstName; }
            set
            {
                if (_FirstName == value) return;
                _FirstName = value;
                base.RaisePropertyChanged("FirstName");
            }
        }

        private string _LastName = "";
        public string LastName
        {
            get { return _LastName; }
            set
            {
                if (_LastName == value) return;
                _LastName = value;
                base.RaisePropertyChanged("LastName");
            }
        }

        private string _AddressLine1 = "";
        public string AddressLine1
        {
            get { return _AddressLine1; }
            set
            {
                if (_AddressLine1 == value) return;
                _AddressLine1 = value;
                base.RaisePropertyChanged("AddressLine1");
            }
        }

        private string _AddressLine2 = "";
        public string AddressLine2
        {
            get { return _AddressLine2; }
            set
            {
                if (_AddressLine2 == value) return;
                _AddressLine2 = value;
                base.RaisePropertyChanged("AddressLine2");
            }
        }

        private string _AddressLine3 = "";
        public string AddressLine3
        {
            get { return _AddressLine3; }
            set
            {
                if (_AddressLine3 == value) return;
                _AddressLine3 = value;
                base.RaisePropertyChanged("AddressLine3");
            }
        }

        private string _City = "";
        public string City
        {
            get { return _City; }
            set
            {
                if (_City == value) return;
                _City = value;
                base.RaisePropertyChanged("City");
            }
        }

        private string _State = "";
        public string State
        {
            get { return _State; }
            set
            {
                if (_State == value) return;
                _State = value;
                base.RaisePropertyChanged("State");
            }
        }

        private string _ZipCode = "";
        public string ZipCode
        {
            get { return _ZipCode; }
            set
            {
                if (_ZipCode == value) return;
                _ZipCode = value;
                base.RaisePropertyChanged("ZipCode");
            }
        }

        private string _Country = "";
        public string Country
        {
            get { return _Country; }
            set
            {
                if (_Country == value) return;
                _Country = value;
                base.RaisePropertyChanged("Country");
            }
        }

        private string _Phone = "";
        public string Phone
        {
            get { return _Phone; }
            set
            {
                if (_Phone == value) return;
                _Phone = value;
                base.RaisePropertyChanged("Phone");
            }
        }

        private string _Ext = "";
        public string Ext
        {
            get { return _Ext; }
            set
            {
                if (_Ext == value) return;
                _Ext = value;
                base.RaisePropertyChanged("Ext");
            }
        }


        /// <summary>
        /// Null means the date was never set. A record built by ReadSingleCustomerMaster always
        /// gets a value here, DateTime.MinValue when the stored text does not parse.
        /// </summary>
        private DateTime? _CreateDate;
        public DateTime? CreateDate
        {
            get { return _CreateDate; }
            set
            {
                if (_CreateDate == value) return;
                _CreateDate = value;
                base.RaisePropertyChanged("CreateDate");
            }
        }

        private DateTime? _ModifyDate;
        public DateTime? ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (_ModifyDate == value) return;
                _ModifyDate = value;
                base.RaisePropertyChanged("ModifyDate");
            }
        }
        #endregion


        /// <summary>
        /// Gives true only if the subfolder can be opened or created and the file is found in it.
        /// Any exception, including a missing file or a failure on the folder itself, is swallowed
        /// and gives false.
        /// </summary>
        public async Task<bool> CheckFileExists(string localSubFolders, string Filename)
        {
            bool _IsSuccess = false;
            try
            {
                StorageFolder localFolder =
                      await KnownFolders.DocumentsLibrary.CreateFolderAsync(
                          localSubFolders, CreationCollisionOption.OpenIfExists);

                StorageFile lRead =
                      await localFolder.GetFileAsync(Filename);
                _IsSuccess = true;
            }
            catch (Exception)
            {
            }

            return _IsSuccess;
        }

        /// <summary>
        /// OpenIfExists leaves an existing file and its contents untouched. Exceptions are
        /// rethrown, so this method either returns true or throws.
        /// </summary>
        public async Task<bool> CreateFile(string localSubFolders, string Filename)
        {
            bool _IsSuccess = false;
            try
            {
                StorageFolder localFolder =
                       await KnownFolders.DocumentsLibrary.CreateFolderAsync(
                           localSubFolders, CreationCollisionOption.OpenIfExists);

                StorageFile lRead =
                      await localFolder.CreateFileAsync(Filename, CreationCollisionOption.OpenIfExists);

                _IsSuccess = true;
            }
            catch (Exception)
            {
                throw;
            }

            return _IsSuccess;
        }

        /// <summary>
        /// A CustomerNumber of 0 matches every line, so the result holds the file's last line. When
        /// no line matches, the new record comes back with its default values: number 0, empty
        /// strings and null dates.
        /// </summary>
        public async Task<CustomerMasterRecord> ReadSingleCustomerMaster(
            string localSubFolders, string filename, long CustomerNumber)
        {
            CustomerMasterRecord recCust = new CustomerMasterRecord();
            string[] Colms = new string[1];
            try
            {
                StorageFolder localFolder =
                    await KnownFolders.DocumentsLibrary.CreateFolderAsync(
                        localSubFolders, CreationCollisionOption.OpenIfExists);

                StorageFile lRead =
                    await localFolder.GetFileAsync(filename);

                var lines = await FileIO.ReadLinesAsync(lRead);

                int colCnt = 0;
                foreach (var item in lines)
                {
                    // Fields are split on '|' alone with no escaping, so a stored value that
                    // contains a pipe shifts every later column.
                    Colms = item.ToString().Split(new Char[] { '|' });

                    // The comparison is on text, so the stored number must be written exactly as
                    // long.ToString() writes it. For example, 42 matches "42" but not "042".
                    string cnum = Colms[0];
                    // A matching line overwrites all fields of recCust, so later matches replace
                    // earlier ones. A selected line must have at least 14 fields, or the index
                    // below throws and the exception propagates.
                    if (CustomerNumber == 0 || CustomerNumber.ToString() == cnum)
                    {   //|CustomerNumber|FirstName|LastName|
                        //0     1      2       3
                        long num;
                        // If the text does not parse, TryParse leaves num at 0 and that 0 is
                        // stored. The success flag is not checked.
                        bool success = long.TryParse(Colms[0], out num);
                        recCust.CustomerNumber = num;
                        recCust.FirstName = Colms[1];
                        recCust.LastName = Colms[2];
                        recCust.AddressLine1 = Colms[3];
                        recCust.AddressLine2 = Colms[4];
                        recCust.AddressLine3 = Colms[5];
                        recCust.City = Colms[6];
                        recCust.State = Colms[7];
                        recCust.ZipCode = Colms[8];
                        recCust.Country = Colms[9];
                        recCust.Phone = Colms[10];
                        recCust.Ext = Colms[11];
                        DateTime newCreateDate;
                        // An unparsable date leaves DateTime.MinValue in newCreateDate, and that
                        // value is stored rather than null. DateTime.TryParse uses the current
                        // culture, which matches the culture the writer used to format the dates.
                        success = DateTime.TryParse(Colms[12], out newCreateDate);
                        recCust.CreateDate = newCreateDate;
                        DateTime newModifyDate;
                        success = DateTime.TryParse(Colms[13], out newModifyDate);
                        recCust.ModifyDate = newModifyDate;
                    }
                    colCnt++;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return recCust;
        }

        /// <summary>
        /// Failures are reported as a message string rather than an exception. A caller checks for
        /// "Success" to know the line was appended.
        /// </summary>
        public async Task<string> WriteCustomerMaster(
            string localSubFolders, string filename, CustomerMasterRecord CustomerMstr)
        {
            string returnString = "";

            try
            {
                // The column order here must match the indexes read in ReadSingleCustomerMaster: 0
                // number, 1-2 names, 3-5 address lines, 6-9 city/state/zip/country, 10-11
                // phone/ext, 12-13 create/modify dates. The record's CreateDate is kept; a record
                // without one, and the modify date, take the current time, so any ModifyDate on
                // the passed record is ignored.
                string Instring = CustomerMstr.CustomerNumber + "|" +
                                  CustomerMstr.FirstName + "|" +
                                  CustomerMstr.LastName + "|" +
                                  CustomerMstr._AddressLine1 + "|" +
                                  CustomerMstr._AddressLine2 + "|" +
                                  CustomerMstr._AddressLine3 + "|" +
                                  CustomerMstr.City + "|" +
                                  CustomerMstr.State + "|" +
                                  CustomerMstr.ZipCode + "|" +
                                  CustomerMstr.Country + "|" +
                                  CustomerMstr.Phone + "|" +
                                  CustomerMstr.Ext + "|" +
                                  (CustomerMstr.CreateDate ?? DateTime.Now) + "|" +
                                  DateTime.Now;

                // The folder and file are opened or created on each call, so writing to a new path
                // creates both.
                StorageFolder localFolder =
                       await KnownFolders.DocumentsLibrary.CreateFolderAsync(
                           localSubFolders, CreationCollisionOption.OpenIfExists);

                StorageFile lRead =
                      await localFolder.CreateFileAsync(filename, CreationCollisionOption.OpenIfExists);

                // Every call adds a new line and never replaces an earlier line for the same
                // customer. The reader's last-match rule is what makes the newest line win. The
                // "\r\n" ending keeps each record on its own line for ReadLinesAsync.
                await FileIO.AppendTextAsync(lRead, Instring + "\r\n");

                returnString = "Success";
            }
            catch
            {
                // Any exception from building the line, opening storage or appending ends here.
                // The detail is dropped, and the caller sees only this text.
                returnString = "This CustomerMaster Record was not saved.";
            }
            return returnString;
        }
    }
}
