/*
 * Holds nine values of independent generic types as a read-only record with value equality. Each
 * field is exposed through a get-only property. Equals and GetHashCode both walk the same nine
 * fields in the same order, using each type's default equality comparer. So two instances that
 * Equals reports equal also produce the same hash, which lets instances serve as dictionary or set
 * keys. The fields are readonly, so the values both overrides read do not change on an existing
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ObmeTor
{
    internal sealed class LicenseActivationDetails<T0, T1, T2, T3, T4, T5, T6, T7, T8>
    {
        /// <summary>
        /// This attribute hides the backing fields from the debugger's variable views; their values
        /// remain visible through the matching properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly private T0 productName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly private T1 uniqueId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly private T2 clientEmail;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly private T3 productInstalledVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly private T4 ipAddress;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly private T5 machineInfo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly private T6 userDeviceType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly private T7 userNameOnDevice;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly private T8 usedSoFarCount;

        public T3 ProductInstalledVersion
        {
            get { return productInstalledVersion; }
        }

        public T4 IpAddress
        {
            get { return ipAddress; }
        }

        public T2 ClientEmail
        {
            get { return clientEmail; }
        }

        public T1 UniqueId
        {
            get { return uniqueId; }
        }

        public T0 ProductName
        {
            get { return productName; }
        }

        public T8 UsedSoFarCount
        {
            get { return usedSoFarCount; }
        }

        /// <summary>
        /// DebuggerHidden here and on Equals keeps the debugger from stepping into these overrides.
        /// </summary>
        [DebuggerHidden]
        public override int GetHashCode()
        {

            // Starts from the seed product and folds the fields in declaration order as h = h *
            // -1521134295 + fieldHash. The seed needs unchecked because that constant product
            // overflows int and would otherwise fail to compile. The default comparer gives 0 for
            // a null field, so nulls are accepted. For example, when all nine fields are null,
            // every field hash is 0, so every all-null instance gets one fixed hash. Reordering
            // the fields changes the result.
            return ((((((((unchecked(-2112044429 * -1521134295) + EqualityComparer<T0>.Default.GetHashCode(productName)) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(uniqueId)) * -1521134295 + EqualityComparer<T2>.Default.GetHashCode(clientEmail)) * -1521134295 + EqualityComparer<T3>.Default.GetHashCode(productInstalledVersion)) * -1521134295 + EqualityComparer<T4>.Default.GetHashCode(ipAddress)) * -1521134295 + EqualityComparer<T5>.Default.GetHashCode(machineInfo)) * -1521134295 + EqualityComparer<T6>.Default.GetHashCode(userDeviceType)) * -1521134295 + EqualityComparer<T7>.Default.GetHashCode(userNameOnDevice)) * -1521134295 + EqualityComparer<T8>.Default.GetHashCode(usedSoFarCount);
        }

        public T5 MachineInfo
        {
            get { return machineInfo; }
        }

        public T6 UserDeviceType
        {
            get { return userDeviceType; }
        }

        public T7 UserNameOnDevice
        {
            get { return userNameOnDevice; }
        }

        [DebuggerHidden]
        public override bool Equals(object value)
        {
            LicenseActivationDetails<T0, T1, T2, T3, T4, T5, T6, T7, T8> other;
            bool flag;
            // as yields null when value is null or of any other type, including this class with
            // other type arguments, so those cases reach the false branch below.
            other = value as LicenseActivationDetails<T0, T1, T2, T3, T4, T5, T6, T7, T8>;
            // The class declares no != operator, so this is a reference comparison: an instance
            // equals itself without any field checks.
            if (this != other)
            {
                if (other != null)
                {
                    // Fields are compared in declaration order, and the first mismatch ends the
                    // chain with false. The default comparer treats two nulls as equal, and a null
                    // against a non-null as unequal.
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
                    else if (!EqualityComparer<T3>.Default.Equals(productInstalledVersion, other.productInstalledVersion))
                    {
                        flag = false;
                    }
                    else if (!EqualityComparer<T4>.Default.Equals(ipAddress, other.ipAddress))
                    {
                        flag = false;
                    }
                    else if (!EqualityComparer<T5>.Default.Equals(machineInfo, other.machineInfo))
                    {
                        flag = false;
                    }
                    else if (!EqualityComparer<T6>.Default.Equals(userDeviceType, other.userDeviceType))
                    {
                        flag = false;
                    }
                    else if (!EqualityComparer<T7>.Default.Equals(userNameOnDevice, other.userNameOnDevice))
                    {
                        flag = false;
                    }
                    else if (!EqualityComparer<T8>.Default.Equals(usedSoFarCount, other.usedSoFarCount))
                    {
                        flag = false;
                    }
                    else
                    {
                        // Reached only when all nine fields match.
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
    }
}
