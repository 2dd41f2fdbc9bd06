/*
 * Tests of FormattingUtility's text formatting, covering serial numbers, library IDs of the form
 * "host:port*relative path", hover and location labels, and card names. The library-server cache
 * is shared state, so the hover test replaces it and restores it in a finally block. The address
 * tests go through a RealProxy IUIContext that answers the cache lookups and records any refresh
 * it is asked for. When the card is missing, the lookup fails, the CardAddresses and Cards sets
 * are refreshed, and a DataNoLongerValid error follows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using Xunit;
using FormattingUtility = VALNEVIK.Huxley.UI.Framework.Utilities.FormattingUtility;

namespace VALNEVIK.Huxley.UI.Framework.Test.Network
{
    public class FormattingUtilityTests
    {
        [Fact]
        public void SerialNumber_IsNormalisedAndGroupedInFours()
        {
            // Every whitespace character is removed, including the tab and the spaces at both
            // ends.
            Assert.Equal("123456789012", FormattingUtility.NormaliseSerialNumber(" 1234 5678\t9012 "));
            // Existing spaces are ignored and the digits are regrouped in fours. For example,
            // "1234 56789012" becomes "1234 5678 9012".
            Assert.Equal("1234 5678 9012", FormattingUtility.FormatNormalisedSerialNumber("1234 56789012"));
        }

        [Fact]
        public void LibraryId_IsBuiltAndTakenApart()
        {
            // The server and port are joined by ':', followed by '*' and then the folder and file.
            // The folder's leading and trailing backslashes are trimmed, so "\Data\" becomes
            // "Data", which then takes a single backslash before the file name.
            var id = FormattingUtility.FormatServerNetworkPath("srv", 8080, @"\Data\", "Co.myox");

            Assert.Equal(@"srv:8080*Data\Co.myox", id);
            Assert.Equal("srv", FormattingUtility.GetServerNameOrIpAddress(id));
            // The split happens at the last backslash, so the folder keeps its inner separator:
            // "Data\Sub" and "Co.myox".
            FormattingUtility.TokeniseRelativePath(@"Data\Sub\Co.myox", out var folder, out var file);
            Assert.Equal((@"Data\Sub", "Co.myox"), (folder, file));
        }

        [Fact]
        public void MruHover_NamesTheCachedServerElseNetworkOrMyComputer()
        {
            var saved = LibraryServerListHelper.GetServersFromCache();
            LibraryServerListHelper.CacheServers(new[] { new LibraryServer { Address = "10.1.2.3", Name = "Office" } });
            try
            {
                // A cached address is shown by its cached name in brackets, followed by the
                // relative path, a newline and a single space.
                Assert.Equal("[Office]Data\\Co.myox" + Environment.NewLine + " ", FormattingUtility.GetMruHoverString(@"10.1.2.3:6962*Data\Co.myox"));
                // An address not in the cache gets the network label, while localhost gets the
                // my-computer label.
                Assert.StartsWith(Languages.MruHover_Network + "Data", FormattingUtility.GetMruHoverString(@"10.9.9.9:6962*Data\Co.myox"));
                Assert.StartsWith(Languages.MruHover_MyComputer + "Data", FormattingUtility.GetMruHoverString(@"localhost:6962*Data\Co.myox"));
            }
            finally
            {
                LibraryServerListHelper.CacheServers(saved);
            }
        }

        [Fact]
        public void Labels_TellLocalFromNetworkLibraries()
        {
            // The host check ignores case, as "LOCALHOST" counts as local. A plain drive path with
            // no "host:port*" part also counts as the user's own library.
            Assert.Equal(Languages.Welcome_NetworkComputer, FormattingUtility.GetMruComputerName(@"srv:6962*Data\Co.myox"));
            Assert.Equal(Languages.Welcome_MyLibrary, FormattingUtility.GetMruComputerName(@"LOCALHOST:6962*Data\Co.myox"));
            Assert.Equal(Languages.Welcome_MyLibrary, FormattingUtility.GetMruComputerName(@"C:\Files\Co.myox"));
            // A local server is shown by its local name followed by the folder. A root folder "\"
            // on a remote server is shown as just "[srv]".
            Assert.Equal(Languages.Local_Server_Name + @"\Data", FormattingUtility.GetCompanyfileLocationDisplayString(@"\Data", "LocalHost"));
            Assert.Equal("[srv]", FormattingUtility.GetCompanyfileLocationDisplayString(@"\", "srv"));
        }

        [Fact]
        public void CardName_IsNameAndName2ForIndividualsElseCompanyName()
        {
            // For an individual, the result is "Name, Name2". When Name2 is missing, only Name is
            // given, with no trailing comma. For a company, CompanyName is used and Name is
            // ignored.
            Assert.Equal("Smith, Jane", FormattingUtility.GetFullCardName(new Card { IsIndividual = true, Name = "Smith", Name2 = "Jane" }));
            Assert.Equal("Smith", FormattingUtility.GetFullCardName(new Card { IsIndividual = true, Name = "Smith" }));
            Assert.Equal("Clearwater Ltd", FormattingUtility.GetFullCardName(new Card { Name = "x", CompanyName = "Clearwater Ltd" }));
        }

        [Fact]
        public void CardFullAddress_IsTheNameThenTheAddressOfThatIndex()
        {
            var address = new Address { AddressIndex = 2, Street = "1 Main St", City = "Sydney", State = "NSW", PostalCode = "2000", Country = "Australia" };
            // The card has two addresses, and the index passed later picks between them by
            // AddressIndex, not by position.
            var context = new Context(new Card { IsIndividual = true, Name = "Smith", Name2 = "Jane" }, new Address { AddressIndex = 1, Street = "PO Box 1" }, address);

            // The final argument 2 selects the address whose AddressIndex is 2, so the "PO Box 1"
            // address is passed over.
            var text = ((IUIContext)context.GetTransparentProxy()).GetCardFullAddressByIndex(5, 2);

            var nl = Environment.NewLine;
            // Here an individual's name reads "Name2 Name", in the opposite order to
            // GetFullCardName. City, state and postcode are separated by two spaces, and every
            // line, including the last, ends with a newline.
            Assert.Equal("Jane Smith" + nl + "1 Main St" + nl + "Sydney  NSW  2000" + nl + "Australia" + nl, text);
        }

        [Fact]
        public void CardFullAddress_OfACardGoneAfterARefresh_IsNoLongerValid()
        {
            // Without a card, both lookups report not found.
            var context = new Context(null);

            var error = Assert.Throws<HuxleyUIException>(() => ((IUIContext)context.GetTransparentProxy()).GetCardFullAddressByIndex(5, 1));

            Assert.Equal(UIExceptionCode.DataNoLongerValid, error.ExceptionCode);
            // The error comes only after a refresh of CardAddresses and then Cards. Both set types
            // are passed in a single RefreshCache call.
            Assert.Equal(new[] { SetType.CardAddresses, SetType.Cards }, context.Refreshed);
        }

        private class Card : ICardLookup
        {
            public bool IsIndividual { get; set; }
            public string Name { get; set; }
            public string Name2 { get; set; }
            public string CompanyName { get; set; }
        }

        private class Address : ICardAddress
        {
            public int AddressIndex { get; set; }
            public string Street { get; set; }
            public string City { get; set; }
            public string State { get; set; }
            public string PostalCode { get; set; }
            public string Country { get; set; }
        }

        private class CardAddresses : ICardAddressLookup
        {
            public IEnumerable<ICardAddress> Addresses { get; set; }
        }

        /// <summary>An IUIContext handed in by the program whose lookup cache holds one card.</summary>
        private class Context : RealProxy
        {
            private readonly Card _card;
            private readonly Address[] _addresses;
            /// <summary>
            /// This holds the set types from the last RefreshCache call, and stays null if none was
            /// made.
            /// </summary>
            public SetType[] Refreshed;

            public Context(Card card, params Address[] addresses) : base(typeof(IUIContext))
            {
                _card = card;
                _addresses = addresses;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // The arguments are copied so that the out parameter at index 1 can be filled and
                // handed back to the caller.
                var args = call.Args.ToArray();
                var found = false;
                // Only three calls are answered. A refresh records its set types, and a plain
                // lookup returns the card. A lookup with refresh returns the card's addresses. The
                // two lookups succeed only while a card is held.
                if (call.MethodName == "RefreshCache")
                    Refreshed = (SetType[])args[0];
                else if (call.MethodName == "TryGetLookupObject" && _card != null)
                    (args[1], found) = (_card, true);
                else if (call.MethodName == "TryGetLookupObjectWithRefresh" && _card != null)
                    (args[1], found) = (new CardAddresses { Addresses = _addresses }, true);
                // RefreshCache returns no value, while both lookups return whether they found
                // anything. All the arguments are passed back so that the out value reaches the
                // caller.
                return new ReturnMessage(call.MethodName == "RefreshCache" ? null : (object)found, args, args.Length, call.LogicalCallContext, call);
            }
        }
    }
}
