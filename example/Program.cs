using System;
using System.Windows.Forms;

using HalconDotNet;
using HalROIs;

namespace HalROIsExample
{
    // Hosts HalROIsCtrl in a form and shows the image file named on the command line.
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Form form = new Form { Text = "HalROIs", Width = 800, Height = 600 };
            HalROIsCtrl roisCtrl = new HalROIsCtrl { Dock = DockStyle.Fill };
            form.Controls.Add(roisCtrl);
            roisCtrl.RegisterHWindowControl();
            roisCtrl.StatusStripIsVisible = true;
            if (args.Length > 0)
                roisCtrl.SetImage(new HImage(args[0]));
            Application.Run(form);
        }
    }
}
