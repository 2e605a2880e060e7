namespace IWshRuntimeLibrary
{
// <summary>
//    compareMethod {BinaryCompare, TextCompare, DatabaseCompare}
// </summary>
// ------------------------------------------------------------------------
public enum CompareMethod
{
   /// <summary>
   /// These values must match the numeric constants of the COM type library that the members
   /// mirror.
   /// </summary>
   BinaryCompare = 0,   
   TextCompare = 1,   
   DatabaseCompare = 2
}


// <summary>
//    DriveTypeConst {UnknownType, Removable, Fixed, Remote, CDRom, RamDisk}
// </summary>
// ------------------------------------------------------------------------
public enum DriveTypeConst
{
   UnknownType = 0,   
   Removable = 1,   
   Fixed = 2,   
   Remote = 3,   
   CDRom = 4,   
   RamDisk = 5
}

}
