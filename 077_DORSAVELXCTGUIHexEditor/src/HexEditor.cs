/*
 * Shows a range of a device's memory as a hex dump in a modal window and writes single bytes into
 * it. ShowDialog(IDevice) stores the device that ShowMemory and WriteByte use. If the window is
 * opened through the plain ShowDialog instead, the device is null and the dump shows the resulting
 * exception message. The page, address, length and value fields are read afresh on every Read,
 * Write or show. Each call replaces the whole dump text, and parse or device errors are shown in
 * the dump instead of being thrown.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.GUI.HexEditor
{
    /// <summary>
    /// The hex editor window on a device's memory: reads a range of a memory page and shows it as
    /// hex dump, and writes single bytes.
    /// </summary>
    public class HexEditor : Form, IHexEditor
    {
        /// <summary>
        /// For example, a 256-byte read gives 16 lines.
        /// </summary>
        private const int BytesPerLine = 16;

        private IDevice m_pDevice;
        private readonly ComboBox m_page = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private readonly TextBox m_address = new TextBox { Text = "0", Width = 100 };
        /// <summary>
        /// Reads are limited to 1 to 65536 bytes and default to 256.
        /// </summary>
        private readonly NumericUpDown m_length = new NumericUpDown { Minimum = 1, Maximum = 65536, Value = 256, Width = 80 };
        private readonly Button m_read = new Button { Text = "Read", AutoSize = true };
        private readonly TextBox m_value = new TextBox { Width = 40 };
        private readonly Button m_write = new Button { Text = "Write Byte", AutoSize = true };
        /// <summary>
        /// A monospace font keeps the hex columns aligned.
        /// </summary>
        private readonly TextBox m_dump = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f) };

        public HexEditor()
        {
            Text = "Hex Editor";
            ClientSize = new Size(640, 400);
            StartPosition = FormStartPosition.CenterParent;
            m_page.Items.AddRange(new object[] { EMemoryPage.Working, EMemoryPage.Reference });
            // Selecting the first entry makes sure Page never casts an empty selection.
            m_page.SelectedIndex = 0;
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            bar.Controls.AddRange(new Control[] { m_page, new Label { Text = "Address (hex)", AutoSize = true }, m_address, new Label { Text = "Length", AutoSize = true }, m_length, m_read, new Label { Text = "Value (hex)", AutoSize = true }, m_value, m_write });
            // The dump is added before the bar, so it sits in front. WinForms docks controls from
            // the back, so the top bar takes its height first and the dump fills the rest.
            Controls.Add(m_dump);
            Controls.Add(bar);
            m_read.Click += delegate { ShowMemory(); };
            m_write.Click += delegate { WriteByte(); };
        }

        public DialogResult ShowDialog(IDevice device)
        {
            // The device must be stored before the base ShowDialog, because OnShown reads memory
            // as soon as the window appears.
            m_pDevice = device;
            Text = string.Format("Hex Editor - {0} (S/N {1})", device.Name, device.SerialNumber);
            return ShowDialog();
        }

        private EMemoryPage Page { get { return (EMemoryPage)m_page.SelectedItem; } }

        /// <summary>
        /// The address is parsed as hex without a prefix: "1A00" gives 6656, while "0x1A00" throws
        /// a FormatException, which the callers show in the dump.
        /// </summary>
        private ulong Address { get { return ulong.Parse(m_address.Text, NumberStyles.HexNumber); } }

        /// <summary>Reads the range from the device and shows it, 16 bytes a line.</summary>
        public void ShowMemory()
        {
            try
            {
                ulong address = Address;
                // The decimal length is converted to ulong, and the last argument is passed as 0.
                byte[] data = m_pDevice.HardwareDevice.GetRawBytes(Page, address, (ulong)m_length.Value, 0);
                StringBuilder dump = new StringBuilder();
                // Null data gives an empty dump. For example, 20 bytes from 0x100 give "00000100"
                // with 16 bytes, then "00000110" with the remaining 4.
                for (int i = 0; data != null && i < data.Length; i += BytesPerLine)
                {
                    // The address gets at least eight hex digits and more when it exceeds 32 bits.
                    // Every byte adds its own leading space, so two spaces separate the address
                    // from the first byte.
                    dump.AppendFormat("{0:X8} ", address + (ulong)i);
                    for (int j = i; j < i + BytesPerLine && j < data.Length; j++)
                        dump.AppendFormat(" {0:X2}", data[j]);
                    dump.Append("\r\n");
                }
                m_dump.Text = dump.ToString();
            }
            catch (Exception ex)
            {
                m_dump.Text = ex.Message;
            }
        }

        /// <summary>Writes the value to the address and shows the range again.</summary>
        public void WriteByte()
        {
            try
            {
                // The byte is written at the start address in the field. A value over FF throws an
                // OverflowException before the device is called. After a write, the range is read
                // again so the dump shows the device's new contents.
                if (m_pDevice.HardwareDevice.SetRawByte(Page, Address, byte.Parse(m_value.Text, NumberStyles.HexNumber), 0))
                    ShowMemory();
                else
                    m_dump.Text = "The device did not write the byte.";
            }
            catch (Exception ex)
            {
                m_dump.Text = ex.Message;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The first read happens once the window is visible.
            ShowMemory();
        }
    }
}
