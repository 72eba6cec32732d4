using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SkateSkape.Example
{
    /// <summary>
    /// Opens the main menu, then reads a command a line until Exit or the end of input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Host host = new Host();
            bool running = true;
            Application.quitting += () => running = false;
            SceneManager.LoadScene("Scenes/MainMenu");
            host.RunFrames();
            Console.Write(host.Screen());
            Console.WriteLine(Host.Commands);
            string line;
            while (running && (line = Console.ReadLine()) != null)
            {
                if (!host.Command(line))
                    Console.WriteLine(Host.Commands);
                else if (running)
                    Console.Write(host.Screen());
            }
        }
    }
}
