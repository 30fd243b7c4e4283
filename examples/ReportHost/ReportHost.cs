// The lab system's part for the report dialogs, as an example: creates JalmeLia.<form>, sets its
// layout and the given properties, and runs it.
//   ReportHost <form> <layout> [Name=value]...
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

static class ReportHost
{
    [STAThread]
    static void Main(string[] args)
    {
        Form form = (Form)Activator.CreateInstance(typeof(JalmeLia.frm_Dizayn).Assembly.GetType("JalmeLia." + args[0], true));
        Ayarla(form, form is JalmeLia.frm_Dizayn ? "raporadi" : "RaporAdi", Application.StartupPath + "\\Raporlar\\" + args[1]);
        foreach (string arg in args.Skip(2))
            Ayarla(form, arg.Substring(0, arg.IndexOf('=')), arg.Substring(arg.IndexOf('=') + 1));
        Application.Run(form);
    }

    // Sets the public property or field of that name, case ignored; a DataSet is read from the XML file the value names.
    static void Ayarla(Form form, string ad, string deger)
    {
        const BindingFlags bayraklar = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
        PropertyInfo ozellik = form.GetType().GetProperty(ad, bayraklar);
        FieldInfo alan = ozellik == null ? form.GetType().GetField(ad, bayraklar) : null;
        Type tur = ozellik != null ? ozellik.PropertyType : alan.FieldType;
        object atanan;
        if (tur == typeof(DataSet))
        {
            DataSet ds = new DataSet();
            ds.ReadXml(deger);
            atanan = ds;
        }
        else
            atanan = Convert.ChangeType(deger, tur, CultureInfo.InvariantCulture);
        if (ozellik != null)
            ozellik.SetValue(form, atanan);
        else
            alan.SetValue(form, atanan);
    }
}
