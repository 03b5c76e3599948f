/*
 * The start: builds the scene (GameScene; with the argument "hellspital", the late stage set's
 * scene), then reads one host act per line from standard input and drives the frame loop. The
 * acts are a player's taps, drags and joystick moves, delivered to the game's own handlers; what
 * they show comes from the game's Text objects and its save.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string Help = "commands: tap <button or Object/Child> | drag <weapon button or SlotN> <slot index or off> | joystick <x> <y> | release | run <frames> | seconds <s> | print <name> | state | buttons | quit";

    public static void Main(string[] args)
    {
        GameScene.Build(args.Length > 0 && args[0] == "hellspital");
        Console.WriteLine("Lobby ready. " + Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            if (line == "quit")
                break;
            try
            {
                Console.WriteLine(Execute(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>Runs one typed act and returns what it reports.</summary>
    public static string Execute(string line)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (a[0])
        {
            case "tap":
                // A name may hold spaces or be an "Object/Child" path.
                string name = line.Substring(4).Trim();
                Host.Click(Named(name));
                Host.Step();
                return "tapped " + name;
            case "drag":
                // A weapon's name may hold spaces: the slot index, or "off", is the last word.
                return Drag(string.Join(" ", a[1..^1]), a[^1]);
            case "joystick":
                GameObject stick = Named("Joystick");
                Vector2 basePos = stick.GetComponent<JoystickController>().baseTrs.position;
                Vector2 to = basePos + new Vector2(Float(a[1]), Float(a[2])) * 100f;
                Host.PointerDown(stick, basePos);
                Host.Drag(stick, to);
                Host.Step();
                return "joystick " + JoystickController.vector;
            case "release":
                Host.PointerUp(Named("Joystick"), Vector2.zero);
                Host.Step();
                return "joystick released";
            case "run":
                Host.Run(int.Parse(a[1]));
                return "ran " + a[1] + " frames, time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture);
            case "seconds":
                Host.RunSeconds(Float(a[1]));
                return "time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture);
            case "print":
                return Describe(Named(line.Substring(6).Trim()));
            case "state":
                return State();
            case "buttons":
                return string.Join(" ", Host.FindAll<Button>().Where(b => b.gameObject.activeInHierarchy).Select(b => b.name));
            default:
                return Help;
        }
    }

    static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static GameObject Named(string name)
    {
        return Host.Find(name) ?? throw new ArgumentException("no object named " + name);
    }

    /// <summary>
    /// Holds a weapon button of the list, or the weapon on a tank slot ("Slot0"), until its drag
    /// starts, then lets go over a tank slot or, for "off", over the weapon list.
    /// </summary>
    static string Drag(string from, string to)
    {
        TankSlot fromSlot = TankManager.Instance.TankSlotList.Find(s => s.name == from);
        GameObject btn = fromSlot == null ? Named(from) : null;
        TankSlot slot = to == "off" ? null : TankManager.Instance.TankSlotList[int.Parse(to)];
        Vector2 fromPos = Camera.main.WorldToScreenPoint((fromSlot != null ? fromSlot.transform : btn.transform).position);
        Vector2 toPos = Camera.main.WorldToScreenPoint((slot != null ? slot.transform : Named("WeaponList").transform).position);
        Host.PointerDown(btn, fromPos);
        Host.RunSeconds(0.6f);
        Input.SetMouse(toPos, true);
        Host.Step();
        Host.PointerUp(btn, toPos);
        Host.Run(2);
        TankSlot shown = slot ?? fromSlot;
        return shown == null ? "dropped over the weapon list" : shown.name + ": " + (shown.item != null ? shown.item.GetItemData().itemName : "empty");
    }

    static string Describe(GameObject go)
    {
        var text = go.GetComponent<Text>();
        if (text != null)
            return go.name + ": " + text.text;
        return go.name + (go.activeInHierarchy ? " active" : " inactive") + " at " + go.transform.position;
    }

    /// <summary>The player's state as the game holds it.</summary>
    public static string State()
    {
        var sb = new StringBuilder();
        TankManager tank = TankManager.Instance;
        sb.AppendLine("coins " + tank.Coin + ", gems " + tank.Dia);
        sb.AppendLine("tank " + tank.TankData.itemName + (tank.isOnGame ? ", in a round" : ", in the lobby"));
        if (tank.isOnGame)
            sb.AppendLine("stage " + MonsterSpawnManager.Instance.CurrentStageIndex + ", kills " + MonsterSpawnManager.Instance.CurrentDestroyNumber
                + ", hp " + IngameTank.Instance.Current_Hp + "/" + tank.TankMaxHp);
        sb.AppendLine("wave " + NewInGameUIManager.Instance.waveText.text + ", score " + ScoreCalculator.Instance.CurrentScore
            + ", best score " + ScoreCalculator.Instance.BestScore + ", best stage " + ScoreCalculator.Instance.BestStageIndex);
        sb.Append("slots " + string.Join(", ", tank.TankSlotList.Select(s => s.SlotType + "=" + (s.item != null ? s.item.GetItemData().itemName : "empty"))));
        return sb.ToString();
    }
}
