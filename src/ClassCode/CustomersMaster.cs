/*
 * Reads a pipe-delimited customer file from a subfolder of the Documents library and keeps only
 * the rows that match the given first and last names. Each kept row becomes a
 * CustomerMasterRecord, which is added to an observable collection exposed through CustomerMaster.
 * Setting that property raises change notification. ReadMultiCustomerMaster replaces the
 * collection before it reads the file, so bound views switch to the new, empty list and then see
 * rows arrive as they are added.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Windows.Storage;

namespace FTPFileProcessing.ClassCode
{
   internal class CustomersMaster : ViewModelBase
    {
        ObservableCollection<CustomerMasterRecord> CustomerMasterRec;

        public ObservableCollection<CustomerMasterRecord> CustomerMaster
        {
            get { return CustomerMasterRec; }
            set
            {
                this.CustomerMasterRec = value;
                // Raising the event with the property name lets bound views rebind to the new
                // collection instance.
                this.RaisePropertyChanged("CustomerMaster");
            }
        }

        public async Task<ObservableCollection<CustomerMasterRecord>> ReadMultiCustomerMaster(string localSubFolders, string filename,string FirstName, string LastName)
        {
            try
            {
                // Replacing the collection here means each call starts empty, so results from
                // earlier searches do not accumulate.
                this.CustomerMaster = new ObservableCollection<CustomerMasterRecord>();
                string[] customer = new string[1];

                // OpenIfExists creates the subfolder when it is missing, but GetFileAsync still
                // fails if the named file is absent.
                StorageFolder CompFolder = await KnownFolders.DocumentsLibrary.CreateFolderAsync(localSubFolders, CreationCollisionOption.OpenIfExists);

                StorageFile destinationFile = await CompFolder.GetFileAsync(filename);
                IList<string> textLines = await FileIO.ReadLinesAsync(destinationFile);

                int counter = 0;

                foreach (string line in textLines)
                {
                    CustomerMasterRecord cust_rec = new CustomerMasterRecord();
                    // Each line needs at least 14 fields, indexes 0 to 13, for the indexing below
                    // to succeed.
                    customer = line.ToString().Split('|');

                    // An empty name acts as a wildcard: with FirstName "" and LastName "Smith",
                    // every line whose third field is exactly Smith is kept, compared
                    // case-sensitively.
                    if (((FirstName == "" || FirstName == customer[1] ) && (LastName == "" || LastName == customer[2])) )
                    {
                        long CustomerNumber;
                        bool result;
                        // If parsing fails, TryParse leaves 0, so an unreadable customer number is
                        // stored as 0.
                        result = long.TryParse(customer[0].ToString(), out CustomerNumber);


                        cust_rec.CustomerNumber = CustomerNumber;
                        cust_rec.FirstName = customer[1].ToString();
                        cust_rec.LastName = customer[2].ToString();
                        cust_rec.AddressLine1 = customer[3].ToString();
                        cust_rec.AddressLine2 = customer[4].ToString();
                        cust_rec.AddressLine3 = customer[5].ToString();
                        cust_rec.City = customer[6].ToString();
                        cust_rec.State = customer[7].ToString();
                        cust_rec.ZipCode = customer[8].ToString();
                        cust_rec.Country = customer[9].ToString();
                        cust_rec.Phone = customer[10].ToString();
                        cust_rec.Ext = customer[11].ToString();
                        DateTime CreateDate;
                        // An unparsable date is stored as DateTime.MinValue, the default that
                        // TryParse leaves on failure.
                        result = DateTime.TryParse(customer[12].ToString(), out CreateDate);

                        cust_rec.CreateDate = CreateDate;
                        DateTime ModifyDate;
                        result = DateTime.TryParse(customer[13].ToString(), out ModifyDate);

                        cust_rec.ModifyDate = ModifyDate;

                        this.CustomerMaster.Add(cust_rec);
                    }

                    counter++;
                }

                return this.CustomerMaster;
            }
            catch (Exception )
            {
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        }

    }
    
}
