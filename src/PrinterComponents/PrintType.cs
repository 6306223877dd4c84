/*
 * Lists the six kinds of print job: claims, auto-claims, saved bets, reprints and cancellations.
 */
using UnityEngine;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using PrinterComponents;
using LitJson;
using OnBarcode.Barcode.WinForms;
using PrinterControl;

namespace PrinterComponents
{
    public enum PrintType
    {
        ALL_CLAIM,
        AUTO_CLAIM,
        BETSAVED,
        REPRINT,
        CLAIM,
        CANCEL
    }
}
