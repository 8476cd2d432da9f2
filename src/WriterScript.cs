/*
 * Builds on-screen text from instantiated glyph objects, one clone of charObject per character.
 * Write and WriteOneLetter each start a fresh charList and call PrintLetter at computed x
 * positions. They return the new objects. PrintLetter maps the character to a code, passes it to
 * the clone's Animator as letterNum and tints its SpriteRenderer. Spacing is fixed, so every
 * character, known or not, advances the position by the same charIncrement.
 */
using System.Collections.Generic;
using UnityEngine;

public class WriterScript : MonoBehaviour
{
    /// <summary>
    /// The prefab cloned for every character. PrintLetter reads an Animator with an integer
    /// letterNum parameter and a SpriteRenderer from it through GetComponent.
    /// </summary>
    public GameObject charObject;
    /// <summary>
    /// Filled by PrintLetter. Each Write or WriteOneLetter call replaces it with a new list, so a
    /// list returned earlier keeps its objects.
    /// </summary>
    [HideInInspector] public List<GameObject> charList;
    /// <summary>
    /// With this 0.5 step, the character at index 3 sits 1.5 units right of startPoint.x.
    /// </summary>
    private float charIncrement = .5f; // distance to letters, based on smallest width of a character for close spacing

    /// <summary>
    /// Lays out txt left to right from startPoint. startPoint.z is ignored because every glyph is
    /// placed at z = -2. For example, "Hi" at x = 3 puts H at 3.0 and i at 3.5, and an empty string
    /// returns an empty list.
    /// </summary>
    public List<GameObject> Write(string txt, Vector3 startPoint, Color txtColor)
    {
        charList = new List<GameObject>(); // reset list of characters, gets sent back
        int txtCount = txt.Length;

        for (int i = 0; i < txtCount; i++)
        {
            PrintLetter(txt[i], new Vector3(startPoint.x + (charIncrement * i), startPoint.y, -2f), txtColor); // x position is based on charIncrement
        }
        return charList;
    }

    /// <summary>
    /// Places one character in slot offset, with x = startPoint.x + 0.5 * offset. An offset of 4
    /// lands 2 units right, where Write would put the fifth character. Only a one-character txt is
    /// printed.
    /// </summary>
    public GameObject WriteOneLetter(string txt, Vector3 startPoint, int offset, Color txtColor)
    {
        charList = new List<GameObject>();

        if (txt.Length == 1)
        {
            PrintLetter(txt[0], new Vector3(startPoint.x + (charIncrement * offset), startPoint.y, -2f), txtColor);
        }
        else
        {
            Debug.Log("Too long!");
        }

        return charList[0]; // the "writer" is the first char, and return needs a GameObject
    }

    /// <summary>
    /// Turns one character into a glyph. The switch picks a code, then a clone of charObject is
    /// created at placement, given that code and tinted.
    /// </summary>
    private void PrintLetter(char charEntry, Vector3 placement, Color txtColor)
    {
        // Starts at the same value the default branch sets, so an unmatched character gets 100
        // either way.
        int charNumber = 100;

        // The codes come in blocks: digits 0 to 9, A to Z as 10 to 35, five punctuation marks as
        // 36 to 40, a to z as 41 to 66, and symbols as 67 to 93. Matching is case-sensitive, so
        // 'C' gives 12 and 'c' gives 43.
        switch (charEntry.ToString())
        {
            // uppercase
            case "A":
                // Each uppercase code is 10 plus the letter's zero-based place in the alphabet;
                // for example, M is 10 + 12 = 22.
                charNumber = 10;
                break;
            case "B":
                charNumber = 11;
                break;
            case "C":
                charNumber = 12;
                break;
            case "D":
                charNumber = 13;
                break;
            case "E":
                charNumber = 14;
                break;
            case "F":
                charNumber = 15;
                break;
            case "G":
                charNumber = 16;
                break;
            case "H":
                charNumber = 17;
                break;
            case "I":
                charNumber = 18;
                break;
            case "J":
                charNumber = 19;
                break;
            case "K":
                charNumber = 20;
                break;
            case "L":
                charNumber = 21;
                break;
            case "M":
                charNumber = 22;
                break;
            case "N":
                charNumber = 23;
                break;
            case "O":
                charNumber = 24;
                break;
            case "P":
                charNumber = 25;
                break;
            case "Q":
                charNumber = 26;
                break;
            case "R":
                charNumber = 27;
                break;
            case "S":
                charNumber = 28;
                break;
            case "T":
                charNumber = 29;
                break;
            case "U":
                charNumber = 30;
                break;
            case "V":
                charNumber = 31;
                break;
            case "W":
                charNumber = 32;
                break;
            case "X":
                charNumber = 33;
                break;
            case "Y":
                charNumber = 34;
                break;
            case "Z":
                charNumber = 35;
                break;

            // numbers
            case "0":
                // Each digit maps to its own value, so "7" gives 7.
                charNumber = 0;
                break;
            case "1":
                charNumber = 1;
                break;
            case "2":
                charNumber = 2;
                break;
            case "3":
                charNumber = 3;
                break;
            case "4":
                charNumber = 4;
                break;
            case "5":
                charNumber = 5;
                break;
            case "6":
                charNumber = 6;
                break;
            case "7":
                charNumber = 7;
                break;
            case "8":
                charNumber = 8;
                break;
            case "9":
                charNumber = 9;
                break;

            // other keys: punctuation marks
            case ".":
                // The punctuation codes follow straight on from Z at 35.
                charNumber = 36;
                break;
            case "!":
                charNumber = 37;
                break;
            case "?":
                charNumber = 38;
                break;
            case ",":
                charNumber = 39;
                break;
            case "'":
                charNumber = 40;
                break;

            // LOWERCASE
            case "a":
                // Each lowercase code is 41 plus the letter's zero-based place, which is the
                // uppercase code plus 31; for example, m is 41 + 12 = 53.
                charNumber = 41;
                break;
            case "b":
                charNumber = 42;
                break;
            case "c":
                charNumber = 43;
                break;
            case "d":
                charNumber = 44;
                break;
            case "e":
                charNumber = 45;
                break;
            case "f":
                charNumber = 46;
                break;
            case "g":
                charNumber = 47;
                break;
            case "h":
                charNumber = 48;
                break;
            case "i":
                charNumber = 49;
                break;
            case "j":
                charNumber = 50;
                break;
            case "k":
                charNumber = 51;
                break;
            case "l":
                charNumber = 52;
                break;
            case "m":
                charNumber = 53;
                break;
            case "n":
                charNumber = 54;
                break;
            case "o":
                charNumber = 55;
                break;
            case "p":
                charNumber = 56;
                break;
            case "q":
                charNumber = 57;
                break;
            case "r":
                charNumber = 58;
                break;
            case "s":
                charNumber = 59;
                break;
            case "t":
                charNumber = 60;
                break;
            case "u":
                charNumber = 61;
                break;
            case "v":
                charNumber = 62;
                break;
            case "w":
                charNumber = 63;
                break;
            case "x":
                charNumber = 64;
                break;
            case "y":
                charNumber = 65;
                break;
            case "z":
                charNumber = 66;
                break;

            // symbols
            case "@":
                // The symbol codes continue after z without gaps, from @ at 67 to the backslash at
                // 93.
                charNumber = 67;
                break;
            case "#":
                charNumber = 68;
                break;
            case "$":
                charNumber = 69;
                break;
            case "%":
                charNumber = 70;
                break;
            case "^":
                charNumber = 71;
                break;
            case "&":
                charNumber = 72;
                break;
            case "*":
                charNumber = 73;
                break;
            case "(":
                charNumber = 74;
                break;
            case ")":
                charNumber = 75;
                break;
            case "-":
                charNumber = 76;
                break;
            case "=":
                charNumber = 77;
                break;
            case "_":
                charNumber = 78;
                break;
            case "+":
                charNumber = 79;
                break;
            case "\"":
                charNumber = 80;
                break;
            case "[":
                charNumber = 81;
                break;
            case "]":
                charNumber = 82;
                break;
            case "<":
                charNumber = 83;
                break;
            case ">":
                charNumber = 84;
                break;
            case "|":
                charNumber = 85;
                break;
            case ":":
                charNumber = 86;
                break;
            case ";":
                charNumber = 87;
                break;
            case "{":
                charNumber = 88;
                break;
            case "}":
                charNumber = 89;
                break;
            case "`":
                charNumber = 90;
                break;
            case "~":
                charNumber = 91;
                break;
            case "/":
                charNumber = 92;
                break;
            case "\\":
                charNumber = 93;
                break;

            // Any character not listed, including a space, lands here. A glyph is still created
            // and still takes a slot.
            default:
                charNumber = 100; // arbitrary error code
                break;
        }

        // No parent is passed, so each glyph is its own root object in the scene rather than a
        // child of the writer.
        GameObject letter = Instantiate(charObject, placement, Quaternion.identity);
        // The character reaches the clone only through this letterNum integer; nothing here sets
        // its sprite directly.
        letter.GetComponent<Animator>().SetInteger("letterNum", charNumber);
        letter.GetComponent<SpriteRenderer>().color = txtColor;
        // Adding to the shared charList is how both public methods collect their results, so the
        // list must exist before PrintLetter runs.
        charList.Add(letter);
    }
}
