/*
 * Runs TransferParameter5D on the model that Program.BuildModel makes from Model, feeds the pick
 * through standard input and captures TaskDialog text from standard output. Row n gives element n,
 * and its type, element n + 5, holds the code and the description. Each test checks the Result and
 * then the three NRM values of the chosen elements.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

public class TransferParameter5DTests
{
    private static readonly string[] Model =
    {
        "B.20.10\tEstructura|m2|Losa",
        "A.10.20\tCimentación|m3|Zapata",
        "\t",
        "C.10\tMuros|m2",
        "B.00\tEstructura|m2|Viga"
    };

    private static readonly string[] Empty = { null, null, null };

    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from an untouched model and
    /// an empty output.
    /// </summary>
    private readonly ExternalCommandData commandData = Program.BuildModel(Model);
    private readonly StringWriter output = new StringWriter();

    private Result Run(string pick)
    {
        Console.SetOut(output);
        // The trailing newline makes ReadLine return the pick itself, so an empty pick reads as an
        // empty line and PickObjects throws the cancel exception.
        Console.SetIn(new StringReader(pick + "\n"));
        string message = "";
        return new TransferParameter5D().Execute(commandData, ref message, new ElementSet());
    }

    private string[] Values(int id) => Program.NrmValues(commandData, id);

    private Element GetElement(int id) => commandData.Application.ActiveUIDocument.Document.GetElement(new ElementId(id));

    [Fact]
    public void PickedElementsGetCodeItemAndUnit()
    {
        Assert.Equal(Result.Succeeded, Run("1 2"));
        Assert.Equal(new[] { "2.1", "Losa", "m2" }, Values(1));
        Assert.Equal(new[] { "1.2", "Zapata", "m3" }, Values(2));
        Assert.Equal(Empty, Values(3));
    }

    [Fact]
    public void EscapeCancelsAndWritesNothing()
    {
        Assert.Equal(Result.Cancelled, Run(""));
        Assert.Equal(Empty, Values(1));
    }

    [Fact]
    public void PlaceholdersAndSkips()
    {
        GetElement(1).Parameters["Unidad de metrado"] = new Parameter("fija") { IsReadOnly = true };
        GetElement(2).TypeId = ElementId.InvalidElementId;
        // Id 99 is not in the document (ids run from 1 to 10), so GetElement returns null for
        // element 5's type.
        GetElement(5).TypeId = new ElementId(99);

        Assert.Equal(Result.Succeeded, Run("1 2 5 3 4"));
        Assert.Contains("[Aviso] El elemento 2 no tiene un tipo asociado.", output.ToString());
        Assert.Contains("[Aviso] No se pudo obtener el tipo del elemento 5", output.ToString());
        Assert.Equal(new[] { "2.1", "Losa", "fija" }, Values(1));
        Assert.Equal(Empty, Values(2));
        Assert.Equal(new[] { "Sin datos", "Sin datos", "Sin información del elemento" }, Values(3));
        Assert.Equal(new[] { "1", "Formato incorrecto en la descripción", "m2" }, Values(4));
    }

    [Fact]
    public void BadCodeRollsBackEveryElement()
    {
        Assert.Equal(Result.Failed, Run("1 5"));
        Assert.Contains("[Error]", output.ToString());
        Assert.Equal(Empty, Values(1));
    }
}
