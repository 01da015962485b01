/*
 * Carries a change description to loaded-model check handlers, which report their verdict through
 * ChangesAccepted. That property starts false and stays false unless a handler sets it.
 */
namespace Dorsavel.HWConfiguration.Framework
{
    using System;

    [Serializable]
    public class InfoEventArgs : EventArgs
    {
        public string Changes
        {
            get { return _infoXml; }
        }

        public bool ChangesAccepted
        {
            get { return _changesAccepted; }
            set { _changesAccepted = value; }
        }

        private string _infoXml;
        private bool _changesAccepted = false;

        public InfoEventArgs(string infoXml)
        {
            _infoXml = infoXml;
        }
    }
}
