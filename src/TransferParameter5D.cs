/*
 * Lets the user pick elements in Revit and, for each, reads the Uniformat code and description
 * from the element's type. It reshapes these into a short code, a description and a unit, and
 * writes them into three instance parameters found by name. All edits happen in one transaction,
 * so one failure undoes the changes to every picked element.
 */
using System; 
using System.Linq;
using System.Collections.Generic; 
using Autodesk.Revit.DB; 
using Autodesk.Revit.UI; 
using Autodesk.Revit.UI.Selection; 
using Autodesk.Revit.Attributes; 

/// <summary>
/// Manual mode is what allows Execute to open and commit its own Transaction.
/// </summary>
[Transaction(TransactionMode.Manual)] 
public class TransferParameter5D : IExternalCommand 
{ 
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) 
    { 
        UIDocument uiDoc = commandData.Application.ActiveUIDocument; 
        Document doc = uiDoc.Document; 
        IList<Reference> selectedReferences; 
        try 
        { 
             // Pressing Escape during picking throws OperationCanceledException, which ends the
             // command as Cancelled before any transaction starts.
             selectedReferences = uiDoc.Selection.PickObjects(ObjectType.Element); 
        } 
        catch (Autodesk.Revit.Exceptions.OperationCanceledException) 
        { 
            return Result.Cancelled; 
        } 

        List<Dictionary<string, string>> parameterData = new List<Dictionary<string, string>>(); 

        using (Transaction trans = new Transaction(doc, "Copiar Uniformat a Código de clasificación NRM")) 
        { 
            trans.Start(); 
            try 
            { 
                foreach (Reference reference in selectedReferences) 
                { 
                    Element element = doc.GetElement(reference); 
                    ElementId typeId = element.GetTypeId(); 

                    // Elements with no type, and types that cannot be loaded, get one warning
                    // dialog each and are skipped while the loop goes on.
                    if (typeId == ElementId.InvalidElementId) 
                    { 
                        TaskDialog.Show("Aviso", $"El elemento {element.Id.IntegerValue} no tiene un tipo asociado."); 
                        continue; 
                    } 

                    Element elementType = doc.GetElement(typeId); 

                    if (elementType == null) 
                    { 
                        TaskDialog.Show("Aviso", $"No se pudo obtener el tipo del elemento {element.Id.IntegerValue}"); 
                        continue; 
                    } 
                   
                    Parameter uniformatParam = elementType.get_Parameter(BuiltInParameter.UNIFORMAT_CODE); 
                    Parameter descriptionParam = elementType.get_Parameter(BuiltInParameter.UNIFORMAT_DESCRIPTION); 

                    // The placeholder is kept when the type has no Uniformat code.
                    string processedCode = "Sin datos"; 

                    if (uniformatParam != null && uniformatParam.HasValue) 
                    { 
                        string uniformatCode = uniformatParam.AsString(); 
                        // The first dot-separated segment is dropped and each remaining segment
                        // loses its trailing zeros. For example, "X.10.200" gives "10" and "200",
                        // then "1" and "2", which join as "1.2". A code with no dot yields an
                        // empty string. A segment of only zeros trims to "", int.Parse throws, and
                        // the outer catch rolls everything back.
                        string[] parts = uniformatCode.Split('.').Skip(1).ToArray();  
                        processedCode = string.Join(".", parts.Select(p => int.Parse(p.TrimEnd('0')).ToString()));  
                    } 

                    string processedDescription = "Sin datos"; 
                    string unitOfMeasurement = "Sin información del elemento"; 

                    if (descriptionParam != null && descriptionParam.HasValue) 
                    { 
                        string fullDescription = descriptionParam.AsString();
                        // The description is read as pipe-separated fields, with field 1 as the
                        // unit and field 2 as the description. For example, "X | m2 | Muro" gives
                        // unit "m2" and description "Muro". With only two fields, the unit is
                        // still set and the description gets the format message.
                        string[] descriptionParts = fullDescription.Split('|'); 

                        processedDescription = descriptionParts.Length > 2 ? descriptionParts[2].Trim() : "Formato incorrecto en la descripción"; 
                        unitOfMeasurement = descriptionParts.Length > 1 ? descriptionParts[1].Trim() : "Formato incorrecto en la descripción";
                    } 
					
					// The lookups go by exact display name on the instance, not the type.
					Parameter nrmCodeParam = element.LookupParameter("Código de clasificación NRM");  
                    Parameter nrmDescParam = element.LookupParameter("Descripción de partida NRM"); 
					Parameter unitMeasurementParam = element.LookupParameter("Unidad de metrado"); 

                    // Parameters that are missing or read-only are skipped without a warning.
                    if (nrmCodeParam != null && !nrmCodeParam.IsReadOnly) 
                        nrmCodeParam.Set(processedCode); 

                    if (nrmDescParam != null && !nrmDescParam.IsReadOnly) 
                        nrmDescParam.Set(processedDescription);

					if (unitMeasurementParam != null && !unitMeasurementParam.IsReadOnly) 
                        unitMeasurementParam.Set(unitOfMeasurement);

                    parameterData.Add(new Dictionary<string, string> 
                    { 
                        { "Elemento ID", element.Id.IntegerValue.ToString() }, 
                        { "Código procesado", processedCode }, 
                        { "Descripción procesada", processedDescription }, 
						{ "Unidad de metrado", unitOfMeasurement }
                    }); 
                } 
                trans.Commit(); 
            } 
            catch (Exception ex) 
            { 
                TaskDialog.Show("Error", ex.Message); 
                trans.RollBack(); 
                return Result.Failed; 
            } 
        } 

        return Result.Succeeded; 
    } 
}
