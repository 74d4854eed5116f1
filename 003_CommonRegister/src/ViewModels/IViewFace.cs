/*
 * Declares settable Cancel, Close and Sure action callbacks.
 */
using System;

namespace CommonRegister.ViewModels
{
    internal interface IViewFace
    {

        Action Cancel { get; set; }

        Action Close { get; set; }

        Action Sure { get; set; }
    }
}
