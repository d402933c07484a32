/*
 * Writes any object to a file with BinaryFormatter and reads it back cast to T; the path constants
 * are file names with a leading slash.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Assets.Source.Modules.DataHandling {
  public static class DataSerializer {
    public const string CARS_DATA_OBJECT_PATH = "/CarsData.dat";
    public const string WEAPONS_DATA_OBJECT_PATH = "/WeaponsData.dat";
    public const string LEVELS_PROGRESS_OBJECT_PATH = "/LevelsProgress.dat";
    public const string PERS_DATA_PATH = "/PersData.dat";

    public static void WriteToBinaryFile<T>(string filePath, T objectToWrite, bool append = false) {
      // Append adds another serialized object after the existing bytes, while Create truncates the
      // file.
      using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create)) {
        var binaryFormatter = new BinaryFormatter();
        binaryFormatter.Serialize(stream, objectToWrite);
      }
    }

    public static T ReadFromBinaryFile<T>(string filePath) {
      using (Stream stream = File.Open(filePath, FileMode.Open)) {
        var binaryFormatter = new BinaryFormatter();
        // Reads only the first object in the file; a stored object of another type makes the cast
        // throw.
        return (T)binaryFormatter.Deserialize(stream);
      }
    }
  }
}
