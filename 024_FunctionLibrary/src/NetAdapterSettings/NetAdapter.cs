/*
 * Models network adapters as an alias, an IP address and a string property map. They are kept in a
 * list where GetAdapter returns the adapter with that alias or adds a new one, so an alias gets
 * only one entry as long as adapters are added through GetAdapter.
 */
using System;
using System.Collections.Generic;


namespace FunctionLibrary.NetAdapterSettings
{
	public class NetAdapter
	{
		private readonly Map<string, string> _properties = new Map<string, string>();

        public string Alias { get; set; }
		public string IPAddress { get; set; }

		public Map<string, string> Properties => _properties;
	}



	public class NetAdapterList : List<NetAdapter>
	{
		public NetAdapter FindAdapter(string alias)
		{
			foreach (NetAdapter adapter in this)
			{
				// Exact, case-sensitive match; the first adapter with the alias wins.
				if (adapter.Alias.Equals(alias))
					return adapter;
			}

			return null;
		}


		public NetAdapter GetAdapter(string alias)
		{
			NetAdapter adapter = FindAdapter(alias);

			if (adapter == null)
			{
				adapter = new NetAdapter();
				adapter.Alias = alias;
				Add(adapter);
			}

			return adapter;
		}
	}
}
