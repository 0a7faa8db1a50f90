/*
 * Holds three values of independent generic types as a read-only record with value equality.
 * Equals and GetHashCode read the same three fields in the same order through each type's default
 * comparer, so equal instances hash alike and can key dictionaries or sets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ObmeTor
{
    internal sealed class LicenseKeyDetails<T0, T1, T2>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly private T0 productName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly private T1 uniqueId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly private T2 clientEmail;

        public T0 ProductName
        {
            get { return productName; }
        }

        [DebuggerHidden]
        public override int GetHashCode()
        {

            // Computes h = ((seed + h0) * -1521134295 + h1) * -1521134295 + h2, where seed is the
            // unchecked product of the two constants. Because the fields are weighted by position,
            // swapping the values of two same-typed fields generally changes the result.
            return ((unchecked(1803869349 * -1521134295) + EqualityComparer<T0>.Default.GetHashCode(productName)) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(uniqueId)) * -1521134295 + EqualityComparer<T2>.Default.GetHashCode(clientEmail);
        }

        public T1 UniqueId
        {
            get { return uniqueId; }
        }

        [DebuggerHidden]
        public override bool Equals(object value)
        {
            LicenseKeyDetails<T0, T1, T2> other;
            bool flag;
            other = value as LicenseKeyDetails<T0, T1, T2>;
            // An instance equals itself without field checks. A null or differently typed value
            // leaves other null and yields false.
            if (this != other)
            {
                if (other != null)
                {
                    if (!EqualityComparer<T0>.Default.Equals(productName, other.productName))
                    {
                        flag = false;
                    }
                    else if (!EqualityComparer<T1>.Default.Equals(uniqueId, other.uniqueId))
                    {
                        flag = false;
                    }
                    else if (!EqualityComparer<T2>.Default.Equals(clientEmail, other.clientEmail))
                    {
                        flag = false;
                    }
                    else
                    {
                        flag = true;
                    }
                }
                else
                {
                    flag = false;
                }
            }
            else
            {
                flag = true;
            }
            return flag;
        }

        public T2 ClientEmail
        {
            get { return clientEmail; }
        }
    }
}
