/*
 * Byte-backed BitLocker states 0 to 3: decrypted, unlocked, locked, other.
 */
using System;

namespace DataRecoveryParser.Models
{
    [Flags]
    public enum BitLockerStatus : byte
    {
        DECRYPTION = 0,
        ENCRYPTION_UNLOCK,
        ENCRYPTION_LOCK,
        ELSE
    }
}
