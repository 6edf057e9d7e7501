/*
 * On click, maps the Inspector-chosen Section to a fixed integer and passes it to the menu
 * object's SetCurrentSection handler through SendMessage, so only an int crosses to the receiver.
 */
using UnityEngine;

public class ChangeMenu : MonoBehaviour
{
    public Section section;
    
    public enum Section {Unboxing, Options, Credits, CharSelection, Game}
    
    [System.NonSerialized]
    private static int UNBOXING = 0;
    [System.NonSerialized]
    private static int OPTIONS = 1;
    [System.NonSerialized]
    private static int CREDITS = 2;
    [System.NonSerialized]
    private static int CHAR_SELECTION = 3;
    
    public GameObject menu;

    public void OnMouseDown()
    {

        // Game has no case, so choosing it sends -1.
        var sectionIndex = -1;
        switch (section)
        {
            case Section.Unboxing: sectionIndex = UNBOXING;  break;
            case Section.Options: sectionIndex = OPTIONS;  break;
            case Section.Credits: sectionIndex = CREDITS;  break;
            case Section.CharSelection: sectionIndex = CHAR_SELECTION;  break;
        }
        menu.SendMessage("SetCurrentSection", sectionIndex);
    }
    
    
}
