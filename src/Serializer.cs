using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;

namespace MetroSnake
{
    /// <summary>
    /// Saves and loads one object under a file name in the app's isolated storage with the
    /// DataContractSerializer. Object references are kept, so the snakes' elements and the board's
    /// saved items come back as the same objects.
    /// </summary>
    public class Serializer<T> where T : class
    {
        /// <summary>
        /// Returns null when nothing has been saved under the name.
        /// </summary>
        public T LoadMyData(string fileName)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(fileName))
                {
                    return null;
                }
                using (var stream = store.OpenFile(fileName, FileMode.Open))
                {
                    return (T)CreateSerializer().ReadObject(stream);
                }
            }
        }

        public void SaveMyData(T data, string fileName)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(fileName, FileMode.Create))
            {
                CreateSerializer().WriteObject(stream, data);
            }
        }

        private static DataContractSerializer CreateSerializer()
        {
            return new DataContractSerializer(typeof(T), new DataContractSerializerSettings { PreserveObjectReferences = true });
        }
    }
}
