/*
 * Declares an empty model type with no fields or behaviour.
 */
using UnityEngine;

public class OtherGamesModel {
}
