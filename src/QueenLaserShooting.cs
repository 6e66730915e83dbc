/*
 * Swaps a boss between a spin phase and a chase phase by enabling the spinner and disabling
 * movement and turret aiming, or the reverse.
 */
using UnityEngine;

public class QueenLaserShooting : MonoBehaviour
{
    public PlayerTrackingTurret turret;
    public MoveTowardsPlayer Movement;
    public TurretSpeen Spinners;

    public void Spin(){
        Spinners.enabled = true;
        Movement.enabled = false;
        turret.enabled = false;
    }

    public void StopSpin(){
        Spinners.enabled = false;
        Movement.enabled = true;
        turret.enabled = true;
    }
}
