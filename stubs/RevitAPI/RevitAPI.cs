// Stand-in for Revit's API (RevitAPI.dll and RevitAPIUI.dll), not Revit: only the members that
// TransferParameter5D calls, plus what the example host and the tests need to build a document.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual
    }

    public class TransactionAttribute(TransactionMode mode) : Attribute
    {
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : Exception
    {
    }
}

namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        UNIFORMAT_CODE,
        UNIFORMAT_DESCRIPTION
    }

    public class ElementId(int id)
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1);
        public int IntegerValue { get; } = id;
    }

    public record Reference(ElementId ElementId);

    public class ElementSet
    {
    }

    public class Parameter(string value)
    {
        public string Value { get; set; } = value;
        public bool IsReadOnly { get; set; }
        public bool HasValue => Value != null;

        public string AsString() => Value;

        /// <summary>
        /// Set writes even when IsReadOnly is true and returns nothing, whereas Revit's Set returns
        /// a bool and leaves a read-only parameter unchanged.
        /// </summary>
        public void Set(string value)
        {
            Value = value;
        }
    }

    public class Element(int id)
    {
        public ElementId Id { get; } = new ElementId(id);
        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;
        // Parameters by name; built-in parameters stand under their enum name.
        public Dictionary<string, Parameter> Parameters { get; } = new Dictionary<string, Parameter>();

        public ElementId GetTypeId() => TypeId;

        public Parameter get_Parameter(BuiltInParameter parameter) => LookupParameter(parameter.ToString());

        public Parameter LookupParameter(string name) => Parameters.GetValueOrDefault(name);
    }

    public class Document
    {
        public Dictionary<int, Element> Elements { get; } = new Dictionary<int, Element>();

        public Element GetElement(ElementId id) => Elements.GetValueOrDefault(id.IntegerValue);

        public Element GetElement(Reference reference) => GetElement(reference.ElementId);
    }

    public class Transaction(Document document, string name) : IDisposable
    {
        private List<(Parameter Parameter, string Value)> saved;

        public void Start()
        {
            saved = document.Elements.Values.SelectMany(e => e.Parameters.Values).Select(p => (p, p.Value)).ToList();
        }

        public void Commit()
        {
        }

        public void RollBack()
        {
            foreach ((Parameter parameter, string value) in saved)
            {
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Dispose does nothing here, unlike Revit, which rolls back a started transaction that was
        /// neither committed nor rolled back.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    public class UIApplication
    {
        public UIDocument ActiveUIDocument { get; set; }
    }

    public class UIDocument(Document document)
    {
        public Document Document { get; } = document;
        public Selection.Selection Selection { get; } = new Selection.Selection();
    }

    public static class TaskDialog
    {
        /// <summary>
        /// Writes the title and the text to standard output and returns at once, instead of showing
        /// a dialog and returning the button pressed as Revit does.
        /// </summary>
        public static void Show(string title, string text)
        {
            Console.WriteLine($"[{title}] {text}");
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType
    {
        Element
    }

    public class Selection
    {
        // Ids typed on one line, separated by spaces; an empty line or the end of input is Escape.
        public IList<Reference> PickObjects(ObjectType objectType)
        {
            string line = Console.ReadLine();
            if (string.IsNullOrWhiteSpace(line))
            {
                throw new Autodesk.Revit.Exceptions.OperationCanceledException();
            }
            return line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(id => new Reference(new ElementId(int.Parse(id)))).ToList();
        }
    }
}
