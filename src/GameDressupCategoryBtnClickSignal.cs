/*
 * Signal that carries the dressup category button that was clicked.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Game.Makeup;
using Game.Common;


public class GameDressupCategoryBtnClickSignal : Signal<Game.Dressup.GameDressupCategoryButton> { }
