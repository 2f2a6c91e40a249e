/*
 * A cell modifier that stops a player who steps onto its cell and shows a stopper particle effect
 * at the cell's base. On Start, RespawnFX destroys any child particle objects and spawns a fresh
 * copy of the "Stopper_fx" prefab, if FXContainer returns one.
 */
using UnityEngine;

public class CellStopper : CellModificator {
    private ParticleSystem fx;

    void Start()
    {
        RespawnFX();
    }

    public void RespawnFX()
    {
        foreach(ParticleSystem p in this.GetComponentsInChildren<ParticleSystem>())
        {
            // A particle system on this object itself is kept, because destroying its GameObject
            // would remove the stopper.
            if(p.gameObject != this.gameObject)
                Destroy(p.gameObject);
        }
        GameObject PF_Stopper_fx = FXContainer.GetFXPrefab("Stopper_fx");

        if (PF_Stopper_fx != null)
        {
            GameObject GO_fx = GameObject.Instantiate(PF_Stopper_fx);
            GO_fx.transform.SetParent(this.transform);
            Vector3 normalAxis = transform.up;
            // Places the effect half the Y scale down along -up, then 0.01 back along up. With a
            // scale y of 1 this gives -0.49 times up.
            GO_fx.transform.localPosition = (-normalAxis) * transform.localScale.y / 2.0f + normalAxis * 0.01f;
            GO_fx.transform.localRotation = Quaternion.identity;
        }
    }

    public override void OnPlayerStepToCell(Player player)
    {
        player.StopMove();
        // After stopping, the player is moved to the position the cell reports for the player's
        // object.
        var destination = GetCell().GetObjectPosition(player.gameObject);
        player.MoveToPosition(destination);
    }
}
