/*
 * Gives read-only access to the IMainWindow instance that this manager exposes.
 */
using System;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.GAL
{
    [Guid("3575E5F9-7785-4688-9335-AD663003E2DC")]
    public interface IWindowManager
	{
		IMainWindow MainWindow { get; }
	}
}
