/*
 * A button type carrying an int payload; it adds nothing to CocoUIDataButton.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

public class CardEditDeleteButton : CocoUIDataButton<CardEditDeleteButton, int>
{
}
