/*
 * Builds a NetAdapterList from two PowerShell commands. The advanced-property output is read as a
 * fixed-width table, which creates one adapter per alias and fills in its properties. The
 * IP-address output is then flattened and matched to those adapters by interface alias. The order
 * of the two calls matters: AppendIPAddresses only visits adapters that CreateAdapters has already
 * added, so an alias that appears only in the IP output gets no entry.
 */
using System.Linq;
using System.Text.RegularExpressions;


namespace FunctionLibrary.NetAdapterSettings
{
	public static class InformationCollector
	{
        private const string DisplayNameKeyword = "DisplayName";
        private const string DisplayValueKeyword = "DisplayValue";
        private const string RegistryKeywordKeyword = "RegistryKeyword";

        private const string IpAddressPattern = "([0-9]+\\.){3}[0-9]+";

        private const string InterfaceAlias = "InterfaceAlias : ";
        private const string AddressFamily = " AddressFamily";



        public static NetAdapterList CreateNetworkAdapterList()
        {
            var networkAdapterList = new NetAdapterList();
            var powershellExecution = new PowershellExecution();

            // Must run before AppendIPAddresses, because this call is what fills the list the IP
            // step walks.
            CreateAdapters(powershellExecution.PerformAction(PowershellExecution.AdvancedProperties), networkAdapterList);
            AppendIPAddresses(powershellExecution.PerformAction(PowershellExecution.NetIpAddress), networkAdapterList);

            return networkAdapterList;
        }

        
        private static void CreateAdapters(string[] lines, NetAdapterList list)
        {
            int headlineIdx = GetHeadLineIndex (lines);
            if (headlineIdx < 0)
                return;

            string headLine = lines[headlineIdx];
            // Columns are found from where each header keyword starts, and each data row is then
            // sliced at those offsets. Example: if DisplayName starts at 10 and DisplayValue at
            // 30, characters 0–9 hold the adapter alias and characters 10–29 hold the property
            // name.
            int nameStart = headLine.IndexOf(DisplayNameKeyword);
            int valueStart = headLine.IndexOf(DisplayValueKeyword);
            int keywordStart = headLine.IndexOf(RegistryKeywordKeyword);

            // Starting two lines past the header skips the header and the one line that follows
            // it.
            for (int i = headlineIdx + 2; i < lines.Length; i++)
            {
                string line = lines[i];

                if (string.IsNullOrEmpty(line))
                    continue;

                var adapterAlias = line.Substring(0, nameStart).Trim();
                var propertyAlias = line.Substring(nameStart, valueStart - nameStart).Trim();
                var propertyValue = line.Substring(valueStart, keywordStart - valueStart).Trim();

                // Rows whose property name or value is "--" are left out, so they never create a
                // property entry.
                if (propertyAlias == "--" || propertyValue == "--")
                    continue;

                // GetAdapter creates the adapter the first time its alias appears, so each later
                // row for the same alias adds to that one adapter.
                list.GetAdapter(adapterAlias).Properties[propertyAlias, false] = propertyValue;
            }
        }


        private static int GetHeadLineIndex(string[] lines)
        {
            if (lines == null)
                return -1;

            // Picks the first line that contains all three column keywords; -1 means no table was
            // found, and then no adapters are created.
            var indices = lines.Select((line, i) => new { line, i })  
                .Where(t => t.line.Contains(DisplayNameKeyword)
                            && t.line.Contains(DisplayValueKeyword)
                            && t.line.Contains(RegistryKeywordKeyword))
                .Select(t => t.i)
                .ToArray();

            if (indices.Length == 0)
                return -1;

            return indices[0];
        }


        private static void AppendIPAddresses(string[] lines, NetAdapterList list)
        {
            // Every run of whitespace becomes one space, so a record that spans several lines
            // becomes one string that a single regex can match. Each match then runs lazily from
            // "IPAddress : " followed by a dotted address to the nearest "AddressFamily".
            var clear = Regex.Replace(string.Join(" ", lines), @"\s+", " ");
            var regex = new Regex("IPAddress : ([0-9]+\\.){3}[0-9]+.*?AddressFamily");
            var matches = regex.Matches(clear);

            foreach (NetAdapter adapter in list)
            {
                // Each adapter's address is overwritten, and it becomes null when no record names
                // its alias.
                adapter.IPAddress = FindIpAddress(adapter.Alias, matches);
            }
        }


        private static string FindIpAddress(string alias, MatchCollection matches)
        {
            foreach (Match match in matches)
            {
                // The dotted pattern only fits IPv4-style addresses, so records whose address has
                // no dots are never matched in the first place.
                Match regex = Regex.Match(match.Value, IpAddressPattern);
                string adapterAlias = ExtractInterfaceAlias(match.Value);

                // The first record that both has an address and matches the alias exactly wins;
                // any later records for the same adapter are ignored.
                if (regex.Success && adapterAlias.Equals(alias))
                    return regex.Value;
            }

            return null;
        }


        private static string ExtractInterfaceAlias(string input)
        {
            Match regex = Regex.Match(input, "InterfaceAlias : .*? AddressFamily");

            if (!regex.Success)
                return string.Empty;

            // Removing the prefix and suffix turns "InterfaceAlias : Ethernet AddressFamily" into
            // "Ethernet". A record with no alias gives an empty string.
            return regex.Value.Replace(InterfaceAlias, "").Replace(AddressFamily, "");
        }
	}
}
