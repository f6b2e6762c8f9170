/*
 * Walks the tree named by the first argument, collecting every folder called bin, obj, Debug or
 * Release, then deletes each collected folder with its contents and reports the result to the
 * console. All collecting finishes before any deletion starts.
 */
namespace Foo
{
    using System;
    using System.IO;
    using System.Collections;

    public class Clean
    {
        /// <summary>
        /// Each folder is added before its subfolders are visited, so parents always precede their
        /// nested matches.
        /// </summary>
        private static ArrayList DirectoriesToDelete;

        static Clean()
        {
            DirectoriesToDelete = new ArrayList();
        }

        static void CleanDirectory(DirectoryInfo directory)
        {            
            string[] dirs = {"bin", "obj", "Debug", "Release"};

            // If the folder is named like one of the targets, mark it for deletion. 
            if(Array.IndexOf(dirs, directory.Name) >= 0 )
            {
                DirectoriesToDelete.Add(directory);
            }

            // Check the subdirectories.
            foreach (DirectoryInfo di in directory.GetDirectories())
            {
                CleanDirectory(di);
            }    
        }

        static void DeleteDirectories()
        {
            foreach (DirectoryInfo d in DirectoriesToDelete)
            {
                try
                {
                    // A nested match such as bin/Debug is already gone once its parent bin is
                    // deleted, so the state is re-read before Exists is checked.
                    d.Refresh();
                    if (d.Exists)
                    {
                        d.Delete(true);
                    }
                    Console.WriteLine("Deleted " + d.FullName);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error deleting " + d.FullName);
                    Console.WriteLine(e.Message);
                }
            }
            Console.WriteLine("Cleaned Directory. Press enter key to exit");          
        }

        static void Main(string [] args)
        {    
            if(args.Length > 0)
            {
                string start_dir_name = args[0];
                if (Directory.Exists(start_dir_name))
                {
                    CleanDirectory(new DirectoryInfo(start_dir_name));                
                }
                // With a missing start directory, the list is empty and only the final message
                // prints.
                DeleteDirectories();
            }        
        }
    }
}
