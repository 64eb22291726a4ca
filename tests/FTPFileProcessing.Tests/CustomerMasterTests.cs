/*
 * Drives the program's customer record classes inside the test process. Each test appends records
 * to Customers.txt with WriteCustomerMaster and reads them back with ReadSingleCustomerMaster or
 * ReadMultiCustomerMaster. xUnit builds a new instance for every test, so the constructor gives
 * each test an empty HOME. The Documents folder found through HOME therefore holds only that
 * test's records.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FTPFileProcessing.ClassCode;
using Xunit;

namespace FTPFileProcessing.Tests
{
    /// <summary>
    /// The rules of the pipe-delimited customer master file, in the Documents folder of a fresh HOME.
    /// </summary>
    public class CustomerMasterTests
    {
        /// <summary>
        /// The backslash makes nested folders, so the file lands in
        /// Documents/FTPFileProcessing/LocalFolder under HOME.
        /// </summary>
        private const string Folder = @"FTPFileProcessing\LocalFolder";

        public CustomerMasterTests() { Environment.SetEnvironmentVariable("HOME", Page.NewHome()); }

        /// <summary>
        /// Appends one record with only the given fields set, and fails the test unless the write
        /// reports Success.
        /// </summary>
        private static async Task Write(long number, string firstName, string lastName, string city = "")
        {
            var record = new CustomerMasterRecord { CustomerNumber = number, FirstName = firstName, LastName = lastName, City = city };
            Assert.Equal("Success", await record.WriteCustomerMaster(Folder, "Customers.txt", record));
        }

        [Fact]
        public async Task ReadSingleGivesTheLastMatchingLineAndNumberZeroTheLastRecord()
        {
            var full = new CustomerMasterRecord { CustomerNumber = 7, FirstName = "Ann", LastName = "Lee", AddressLine1 = "a1",
                AddressLine2 = "a2", AddressLine3 = "a3", City = "Town", State = "CA", ZipCode = "99900", Country = "US", Phone = "555", Ext = "12",
                CreateDate = new DateTime(2020, 1, 2, 3, 4, 5) };
            await full.WriteCustomerMaster(Folder, "Customers.txt", full);
            await Write(8, "Bob", "Old");
            await Write(8, "Bob", "New");
            await Write(9, "Cy", "Last");
            var reader = new CustomerMasterRecord();

            CustomerMasterRecord seven = await reader.ReadSingleCustomerMaster(Folder, "Customers.txt", 7);
            Assert.Equal(new object[] { 7L, "Ann", "Lee", "a1", "a2", "a3", "Town", "CA", "99900", "US", "555", "12" },
                new object[] { seven.CustomerNumber, seven.FirstName, seven.LastName, seven.AddressLine1, seven.AddressLine2, seven.AddressLine3,
                    seven.City, seven.State, seven.ZipCode, seven.Country, seven.Phone, seven.Ext });
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), seven.CreateDate);
            // Customer 8 was written twice, and the read returns the second line. Its CreateDate
            // was never set by the test, yet it holds a time from the write.
            CustomerMasterRecord eight = await reader.ReadSingleCustomerMaster(Folder, "Customers.txt", 8);
            Assert.Equal("New", eight.LastName);
            Assert.True(eight.CreateDate > DateTime.Now.AddMinutes(-5));
            // Number 0 picks the last record in the file, which is customer 9.
            Assert.Equal("Last", (await reader.ReadSingleCustomerMaster(Folder, "Customers.txt", 0)).LastName);
            CustomerMasterRecord none = await reader.ReadSingleCustomerMaster(Folder, "Customers.txt", 42);
            // An unknown number gives an empty record: number 0, an empty first name and a null
            // CreateDate.
            Assert.Equal((0L, "", null), (none.CustomerNumber, none.FirstName, none.CreateDate));
        }

        [Fact]
        public async Task ReadMultiMatchesNamesExactlyAndAnEmptyFilterMatchesAll()
        {
            await Write(1, "John", "Purple", "Anywhere");
            await Write(2, "john", "Fiddle");
            await Write(3, "John", "Fiddle");
            var customers = new CustomersMaster();

            // Names must match exactly, case included, so "John" finds 1 and 3 but not 2. An empty
            // name leaves that field unchecked.
            Assert.Equal(new long[] { 1, 3 }, (await customers.ReadMultiCustomerMaster(Folder, "Customers.txt", "John", "")).Select(c => c.CustomerNumber));
            Assert.Equal(new long[] { 2, 3 }, (await customers.ReadMultiCustomerMaster(Folder, "Customers.txt", "", "Fiddle")).Select(c => c.CustomerNumber));
            Assert.Equal(new long[] { 3 }, (await customers.ReadMultiCustomerMaster(Folder, "Customers.txt", "John", "Fiddle")).Select(c => c.CustomerNumber));
            Assert.Equal(3, (await customers.ReadMultiCustomerMaster(Folder, "Customers.txt", "", "")).Count);
            // CustomerMaster holds the records read, in file order, with fields beyond the names,
            // such as City, filled in.
            Assert.Equal("Anywhere", customers.CustomerMaster[0].City);
        }
    }
}
