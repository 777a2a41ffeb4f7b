/*
 * Serializable pair that links a power-up kind to the prefab spawned for it.
 */
using System;
using UnityEngine;

[Serializable]
public class PowerUpInfo
{
    public EPowerUp PowerUpType;
    public GameObject PowerUpObject;
}
