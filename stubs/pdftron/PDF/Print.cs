// Stand-in for pdftron.PDF.Print, PageSet, PrinterMode and pdftron.PDF.OCG.Context of the pdftron PDF SDK (not served):
// the print job API. The SDK prints through its native printer driver, which this stand-in does not have, so a print job
// is refused.
using System;
using System.Collections.Generic;

namespace pdftron.PDF
{
    /// <summary>A set of page numbers (counted from 1).</summary>
    public class PageSet
    {
        private readonly List<int> pages = new List<int>();

        public PageSet()
        {
        }

        public PageSet(int one_page)
        {
            pages.Add(one_page);
        }

        public PageSet(int range_start, int range_end)
        {
            AddRange(range_start, range_end);
        }

        public void AddPage(int one_page)
        {
            pages.Add(one_page);
        }

        public void AddRange(int range_start, int range_end)
        {
            for (int i = range_start; i <= range_end; i++)
            {
                pages.Add(i);
            }
        }
    }

    /// <summary>Printer settings of a print job.</summary>
    public class PrinterMode
    {
    }

    public static class Print
    {
        public static void StartPrintJob(PDFDoc in_pdfdoc, string in_printerName, string in_jobName, string in_outputFileName, PageSet in_pagesToPrint, PrinterMode in_printerMode, OCG.Context in_ctx)
        {
            throw new NotSupportedException("Printing needs the PDF SDK's native printer support.");
        }
    }
}

namespace pdftron.PDF.OCG
{
    /// <summary>The optional-content (layer) state a page is drawn or printed with.</summary>
    public class Context
    {
    }
}
