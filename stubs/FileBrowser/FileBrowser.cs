// Stand-in for the Crosstales file browser asset: instead of a dialog it shows the title, the
// folder and the offered name on the console and reads the path from standard input. A bare name
// is taken in the offered folder; a blank line cancels and gives "".
using System;
using System.IO;

namespace Crosstales.FB
{
    public static class FileBrowser
    {
        public static string SaveFile(string title, string directory, string defaultName, string extension) =>
            Ask(title + ": " + directory + " [" + defaultName + "] (." + extension + ")", directory);

        public static string OpenSingleFile(string title, string directory, string extension) =>
            Ask(title + ": " + directory + " (." + extension + ")", directory);

        static string Ask(string prompt, string directory)
        {
            Console.WriteLine(prompt);
            string answer = Console.ReadLine()?.Trim() ?? "";
            if (answer == "")
                return "";
            return Path.GetFileName(answer) == answer ? Path.Combine(directory, answer) : answer;
        }
    }
}
