// Example host: does Revit's part on the stand-in API. It opens a model file, lets the person pick
// elements on standard input, runs the command and prints what it wrote.
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

public static class Program
{
    public static readonly string[] NrmParameters = { "Código de clasificación NRM", "Descripción de partida NRM", "Unidad de metrado" };

    public static void Main(string[] args)
    {
        string[] lines = File.ReadAllLines(args[0]);
        ExternalCommandData commandData = BuildModel(lines);
        for (int i = 0; i < lines.Length; i++)
        {
            Console.WriteLine($"{i + 1}: {lines[i]}");
        }
        Console.WriteLine("Ids de los elementos, separados por espacios (línea vacía = Escape):");
        string message = "";
        Console.WriteLine(new TransferParameter5D().Execute(commandData, ref message, new ElementSet()));
        for (int i = 1; i <= lines.Length; i++)
        {
            Console.WriteLine($"{i}: " + string.Join(" | ", NrmValues(commandData, i)));
        }
    }

    // Line n is element n, whose type is element n + lines.Length; an empty field has no value.
    public static ExternalCommandData BuildModel(string[] lines)
    {
        Document doc = new Document();
        for (int n = 1; n <= lines.Length; n++)
        {
            string[] fields = (lines[n - 1] + "\t").Split('\t');
            Element type = new Element(n + lines.Length);
            type.Parameters[BuiltInParameter.UNIFORMAT_CODE.ToString()] = new Parameter(fields[0] == "" ? null : fields[0]);
            type.Parameters[BuiltInParameter.UNIFORMAT_DESCRIPTION.ToString()] = new Parameter(fields[1] == "" ? null : fields[1]);
            Element element = new Element(n) { TypeId = type.Id };
            foreach (string name in NrmParameters)
            {
                element.Parameters[name] = new Parameter(null);
            }
            doc.Elements[n] = element;
            doc.Elements[type.Id.IntegerValue] = type;
        }
        return new ExternalCommandData { Application = new UIApplication { ActiveUIDocument = new UIDocument(doc) } };
    }

    public static string[] NrmValues(ExternalCommandData commandData, int id)
    {
        Element element = commandData.Application.ActiveUIDocument.Document.GetElement(new ElementId(id));
        return NrmParameters.Select(name => element.LookupParameter(name).AsString()).ToArray();
    }
}
