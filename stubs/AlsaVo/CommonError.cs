// Stand-in for the maker's SDK (AlsaVo): the common error popup. Show(title, msg) prints
// "CommonError: title: msg" to standard output and leaves the game stopped as the real popup does
// (UnityEngine.Time.timeScale = 0). IsShown, Title and Message let the host read what was shown;
// Reset() clears them, as a new run of the game.
using System;
using UnityEngine;

namespace AlsaVo
{
    public class CommonError
    {
        private static CommonError instance;
        public static CommonError Instance => instance ?? (instance = new CommonError());

        public static void Reset() { instance = null; }

        public bool IsShown { get; private set; }
        public string Title { get; private set; }
        public string Message { get; private set; }

        public void Show(string title, string msg)
        {
            IsShown = true;
            Title = title;
            Message = msg;
            Console.WriteLine("CommonError: " + title + ": " + msg);
            Time.timeScale = 0f;
        }
    }
}
