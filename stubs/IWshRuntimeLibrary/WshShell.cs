// Stand-in for the Windows Script Host object model (COM library IWshRuntimeLibrary),
// which no registry serves and Mono can't load: only the members that the program uses.
// A shortcut is written as a plain text file, one set property a line as Name=value.
using System.Collections.Generic;
using System.IO;

namespace IWshRuntimeLibrary
{
public interface IDriveCollection
{
}

public interface Drives : IDriveCollection
{
}

public interface WshShell
{
   object CreateShortcut(string PathLink);
}

public class WshShellClass : WshShell
{
   public object CreateShortcut(string PathLink)
   {
      return new WshShortcut(PathLink);
   }
}

public interface IWshShortcut
{
   string TargetPath { get; set; }
   string Description { get; set; }
   string IconLocation { get; set; }
   string WorkingDirectory { get; set; }
   void Save();
}

public class WshShortcut : IWshShortcut
{
   private readonly string fullName;
   private readonly Dictionary<string, string> properties = new Dictionary<string, string>();

   public WshShortcut(string PathLink)
   {
      fullName = PathLink;
   }

   public string TargetPath { get { return Get("TargetPath"); } set { properties["TargetPath"] = value; } }
   public string Description { get { return Get("Description"); } set { properties["Description"] = value; } }
   public string IconLocation { get { return Get("IconLocation"); } set { properties["IconLocation"] = value; } }
   public string WorkingDirectory { get { return Get("WorkingDirectory"); } set { properties["WorkingDirectory"] = value; } }

   private string Get(string name)
   {
      string value;
      return properties.TryGetValue(name, out value) ? value : "";
   }

   public void Save()
   {
      List<string> lines = new List<string>();
      foreach (KeyValuePair<string, string> property in properties)
      {
         lines.Add(property.Key + "=" + property.Value);
      }
      File.WriteAllLines(fullName, lines);
   }
}
}
