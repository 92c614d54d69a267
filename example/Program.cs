using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// Starts the game at its first scene, Splash, then plays the typed commands from standard
    /// input. Progress is kept in prefs.txt beside the program.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Engine.reset();
            PlayerPrefs.useFile(Path.Combine(AppContext.BaseDirectory, "prefs.txt"));
            Scenes.register();
            SceneManager.LoadScene("Splash");
            Engine.frame();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!Player.run(line))
                    {
                        break;
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}
