/*
 * Drives the game from standard input. Main loads MenuScene, then hands each line to Run, which
 * looks up the named object, the Player-tagged object and the named object's Button before picking
 * a command. Click arms the mouse for the next frame's hit test, press invokes button handlers,
 * hit and pass deliver collision and trigger messages by name, and show prints the active objects.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Plays the host's part: opens the game in MenuScene and runs the typed commands, one a line;
/// every command ends with one frame.
/// </summary>
public static class Program
{
    public const float FrameSeconds = 0.0625f;

    static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Start()
    {
        // Time.timeScale is static and scales every frame's time step, so it is reset to 1. The
        // builder must be set before LoadScene, because LoadScene calls it to fill the new scene.
        Time.timeScale = 1f;
        SceneManager.sceneBuilder = Scenes.Build;
        SceneManager.LoadScene("MenuScene");
        Engine.Frame(FrameSeconds);
    }

    public static GameObject Find(string name)
    {
        return Engine.objects.FirstOrDefault(o => o.name == name);
    }

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        GameObject target = Find(argument);
        GameObject player = Engine.objects.FirstOrDefault(o => o.CompareTag("Player"));
        Button button = target?.GetComponent<Button>();
        switch (words[0])
        {
            case "show":
                Show();
                break;
            // A wait whose argument does not parse falls through to the unknown-command message.
            // The loop runs one frame fewer than needed because Run adds one more at its end. For
            // 0.2 s, 0.2 / 0.0625 = 3.2 rounds up to 4, the loop runs 3 frames, and the total of 4
            // frames is 0.25 s.
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                for (int frame = 1; frame < Math.Ceiling(seconds / FrameSeconds); frame++)
                {
                    Engine.Frame(FrameSeconds);
                }
                break;
            case "click" when target != null:
                // The click is seen only in the next frame. That frame hit-tests this world point
                // and sends OnMouseDown to the last made active box collider holding it, which
                // need not be the target.
                Input.mousePosition = target.transform.position;
                Input.leftButtonDown = true;
                break;
            case "press" when button != null && target.activeInHierarchy && button.interactable:
                button.onClick.Invoke();
                break;
            // Reached when the button exists but is inactive in the hierarchy, for example inside
            // a closed panel, or is not interactable.
            case "press" when button != null:
                Console.WriteLine($"Кнопку {argument} нельзя нажать");
                break;
            case "hit" when target != null && player != null:
                player.SendMessage("OnCollisionEnter2D", new Collision2D(target));
                break;
            case "pass" when target != null && player != null:
                target.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
                break;
            case "click" or "press" or "hit" or "pass":
                Console.WriteLine($"Нет такого объекта: {argument}");
                break;
            default:
                Console.WriteLine($"Неизвестная команда: {line}");
                break;
        }
        Engine.Frame(FrameSeconds);
    }

    static void Show()
    {
        Console.WriteLine($"Сцена: {SceneManager.GetActiveScene().name}");
        foreach (GameObject obj in Engine.objects.Where(o => o.activeInHierarchy))
        {
            Button button = obj.GetComponent<Button>();
            TextMeshProUGUI text = obj.GetComponent<TextMeshProUGUI>();
            SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
            if (button != null)
            {
                string label = button.GetComponentInChildren<TextMeshProUGUI>()?.text.Replace("\n", " / ");
                Console.WriteLine($"[{obj.name}] {label} ({(button.interactable ? "можно нажать" : "нельзя нажать")})");
            }
            else if (text != null && obj.transform.parent?.GetComponent<Button>() == null)
            {
                Console.WriteLine($"{obj.name}: {text.text}");
            }
            else if (sprite != null)
            {
                Console.WriteLine($"{obj.name}: {sprite.color}{(sprite.enabled ? "" : " (скрыт)")}");
            }
        }
    }
}
