/*
 * Lists the three results a registration dialog can return: free trial, register or OK.
 */
using DllWrapper.Register;
using System.Windows;

namespace AnyDataRecovery.Dialogs
{
    public enum RegisterDialogResult
    {
        RegisterDialogResult_FreeTrial = 0x000,

        RegisterDialogResult_Register = 0x001,

        RegisterDialogResult_OK = 0x002

    }
}
