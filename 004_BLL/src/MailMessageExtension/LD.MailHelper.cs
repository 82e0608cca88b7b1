/*
 * Writes a MailMessage to a file through reflection, using non-public members of System.Net.Mail.
 * It builds a writer of a type looked up by name from SmtpClient's assembly over a FileStream.
 * Next it calls a non-public MailMessage method with that writer and true, then a close method on
 * the writer.
 */
using System;
using System.Net.Mail;
using System.Reflection;
using System.IO;
using Reports;
namespace MailMessageExtension
{
    public static class MailMessageExt
    {
        public static void Save(this MailMessage Message, string FileName)
        {
            Assembly _assembly = typeof(SmtpClient).Assembly;
            // If no type has this name, GetType returns null, and the next reflection call throws.
            Type _mailWriter = _assembly.GetType(StringTable.Get(9606));

            // FileMode.Create overwrites any file already at FileName. The close call runs inside
            // the using block, before the stream is disposed.
            using (FileStream _fileStream = new FileStream(FileName, FileMode.Create))
            {
                ConstructorInfo _mailWriterContructor = _mailWriter.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(Stream) }, null);

                object _mailWriterInstance = _mailWriterContructor.Invoke(new object[] { _fileStream });

                MethodInfo _sendMethod = typeof(MailMessage).GetMethod(StringTable.Get(9659), BindingFlags.Instance | BindingFlags.NonPublic);

                _sendMethod.Invoke(Message, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { _mailWriterInstance, true }, null);

                MethodInfo _closeMethod = _mailWriterInstance.GetType().GetMethod(StringTable.Get(9668), BindingFlags.Instance | BindingFlags.NonPublic);

                _closeMethod.Invoke(_mailWriterInstance, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { }, null);
            }
        }
    }
}
