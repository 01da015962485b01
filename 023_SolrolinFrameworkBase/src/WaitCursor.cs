/*
 * Shows the wait cursor while an instance is alive. The constructor saves the current cursor and
 * sets Cursors.WaitCursor. The first Dispose, or the finalizer, puts the saved cursor back, and
 * later calls do nothing.
 */
using System;
using System.Windows.Forms;

namespace Solrolin.Framework.Base
{
	public class WaitCursor : IDisposable
	{
		private bool				m_disposed = false;
		private Cursor				m_cursor = null;

		public WaitCursor()
		{
			m_cursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

		~WaitCursor()
		{
			try
			{
				Dispose(false);
			}
			catch
			{
			}
		}

		private void Dispose(bool disposing)
		{
			if ( !m_disposed )
			{
				Cursor.Current = m_cursor;
			}
			m_disposed = true;
		}

		public void Dispose()
		{
			Dispose(true);
			// After an explicit Dispose the finalizer has nothing left to do, so it is skipped.
			GC.SuppressFinalize(this); 
		}

	}
}
