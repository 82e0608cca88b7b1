// Stand-in for Chilkat.MailMan (Chilkat is not served): the POP3 side DAL calls, over MailKit's
// POP3 client. Chilkat's licence unlock can't be had here, so UnlockComponent always refuses, as
// an unlicensed component does; the other members do the real work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MailKit.Net.Pop3;
using MailKit.Security;

namespace Chilkat
{
    public class MailMan
    {
        private Pop3Client _client;
        private IList<string> _uids;

        public string MailHost { get; set; }
        public int MailPort { get; set; } = 110;
        public string PopUsername { get; set; }
        public string PopPassword { get; set; }
        public string LastErrorText { get; private set; } = "";

        /// <summary>Refuses every code: no Chilkat licence is held.</summary>
        public bool UnlockComponent(string unlockCode)
        {
            LastErrorText = "UnlockComponent: no licence for this component.";
            return false;
        }

        /// <summary>Opens the POP3 session with the user name and password; false when it fails.</summary>
        public bool VerifyPopLogin()
        {
            return Session() != null;
        }

        /// <summary>The unique ids of the mailbox's messages, null when the session fails.</summary>
        public StringArray GetUidls()
        {
            Pop3Client client = Session();
            if (client == null) return null;
            StringArray uidls = new StringArray();
            try
            {
                _uids = client.GetMessageUids();
                foreach (string uid in _uids) uidls.Append(uid);
                return uidls;
            }
            catch (Exception ex)
            {
                LastErrorText = "GetUidls: " + ex.Message;
                return null;
            }
        }

        /// <summary>The message of that unique id, null when there is none or the fetch fails.</summary>
        public Email FetchEmail(string uidl)
        {
            Pop3Client client = Session();
            if (client == null) return null;
            try
            {
                if (_uids == null) _uids = client.GetMessageUids();
                int index = _uids.IndexOf(uidl);
                if (index < 0)
                {
                    LastErrorText = "FetchEmail: no message with id " + uidl;
                    return null;
                }
                using (Stream raw = client.GetStream(index))
                using (StreamReader reader = new StreamReader(raw, Encoding.UTF8))
                    return new Email(reader.ReadToEnd());
            }
            catch (Exception ex)
            {
                LastErrorText = "FetchEmail: " + ex.Message;
                return null;
            }
        }

        private Pop3Client Session()
        {
            if (_client != null && _client.IsConnected && _client.IsAuthenticated) return _client;
            try
            {
                _client = new Pop3Client();
                _client.Connect(MailHost, MailPort, SecureSocketOptions.Auto);
                _client.Authenticate(PopUsername ?? "", PopPassword ?? "");
                _uids = null;
                return _client;
            }
            catch (Exception ex)
            {
                LastErrorText = "POP3 login: " + ex.Message;
                _client = null;
                return null;
            }
        }
    }
}
