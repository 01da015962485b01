/*
 * Wrappers that own unmanaged memory and release it through the IDisposable pattern.
 * DorsavelReal64Buffer keeps a pointer to a wrapped native object, a pointer to a range of doubles
 * and an element count, and each of its release paths calls dispose_impl. The two string wrappers
 * copy a managed string into HGlobal memory as UTF-16 or ANSI and expose it as a raw pointer. The
 * array wrapper pairs a native pointer array with one string wrapper per element, and disposes
 * each element before deleting that array.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace DormeVik {

public partial class DorsavelReal64Buffer : IDisposable {
	private unsafe DORSAVEL_TIME* wrapped_object;
	private unsafe double* m_begin;
	private UInt64 m_size;
	private void ReleaseOnDispose() {
		dispose_impl();
	}
	private void ReleaseOnFinalize() {
		dispose_impl();
	}
	public int Length {
		// The 64-bit count is cast to int, so it reads correctly only while the size fits in an
		// int.
		get { return ((int)(m_size)); }
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean A_0) {
		// Both branches call dispose_impl, so explicit disposal and the other path release the
		// same way.
		if (A_0) {
		dispose_impl();
			return;
		}
		dispose_impl();
	}
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

internal class ManagedWStringWrapper : IDisposable {
	private IntPtr m_pointer;

	private void cleanup() {
		if (m_pointer != IntPtr.Zero)
			Marshal.FreeHGlobal(m_pointer);
	}

	public void SetString(String s) {
		// Any earlier buffer is freed first, so repeated calls keep only the latest copy.
		if (m_pointer != IntPtr.Zero)
			Marshal.FreeHGlobal(m_pointer);
		m_pointer = Marshal.StringToHGlobalUni(s);
	}

	/// <summary>
	/// Returns a null pointer before any SetString.
	/// </summary>
	public unsafe char* op_Implicit() {
		return (char*)m_pointer.ToPointer();
	}
	/// <summary>
	/// Memory is freed only when called with true.
	/// </summary>
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean A_0) {
		if (A_0) {
			cleanup();
		}
	}
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

internal class ManagedStringWrapper : IDisposable {
	private IntPtr m_pointer;

	public void SetString(String s) {
		if (m_pointer != IntPtr.Zero)
			Marshal.FreeHGlobal(m_pointer);
		m_pointer = Marshal.StringToHGlobalAnsi(s);
	}

	private void cleanup() {
		if (m_pointer != IntPtr.Zero)
			Marshal.FreeHGlobal(m_pointer);
	}

	public unsafe SByte* op_Implicit() {
		return (SByte*)m_pointer.ToPointer();
	}
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean A_0) {
		if (A_0) {
			cleanup();
		}
	}
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

internal class ManagedStringArrayWrapper : IDisposable {
	private unsafe SByte** m_pointer;
	private ManagedStringWrapper[] m_wrapper;

	private unsafe void cleanup() {
		int index = 0;
		// Each slot is cleared before its wrapper is disposed, so the array holds no reference to
		// a disposed wrapper.
		if (index < m_wrapper.Length) {
			do {
				ManagedStringWrapper wrapper;
				ManagedStringWrapper[] wrappers = m_wrapper;
				wrapper = wrappers[index];
				wrappers[index] = null;
				if (wrapper != null) {
					((IDisposable)wrapper).Dispose();
				}
				index = index + 1;
			} while (index < m_wrapper.Length);
		}
		// The native pointer array is deleted only after every element wrapper has been disposed.
		Module1.DeleteArray((void*)m_pointer);
		m_wrapper = null;
	}

	public unsafe SByte** op_Implicit() {
		return m_pointer;
	}
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean A_0) {
		if (A_0) {
			cleanup();
		}
	}
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

}
