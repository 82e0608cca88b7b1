using System.Collections.Generic;

namespace BLL
{
    /// <summary>
    /// Key that groups finance statement rows by client code: two keys are equal when their codes
    /// are equal.
    /// </summary>
    internal sealed class ClientCodeRecord<T>
    {
        public ClientCodeRecord(T clientCode)
        {
            ClientCode = clientCode;
        }

        public T ClientCode { get; }

        public override bool Equals(object obj)
        {
            return obj is ClientCodeRecord<T> other && EqualityComparer<T>.Default.Equals(ClientCode, other.ClientCode);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<T>.Default.GetHashCode(ClientCode);
        }
    }
}
