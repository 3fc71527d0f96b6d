/*
 * Measurement unit enum whose explicit values run zero through four.
 */
namespace SWIFT.Word
{
    
    public enum WdMeasurementUnits
    {
        wdInches = 0,
        wdCentimeters = 1,
        wdMillimeters = 2,
        wdPoints = 3,
        wdPicas = 4,
    }
    
}
