using UnityEngine;

/// <summary>
/// Spawns the cloth locally at this object's pose, because network instantiation cannot create it
/// directly.
/// </summary>
public class NetInstantiateHack : MonoBehaviour
{
    /**
     * Netinstantiate can't instantiate InteractiveCloths, so it instantiates an empty GameObject in
     * its place.  Wait a bit, then instantiate the cloth (in the correct position) and hide/destroy
     * the empty GameObject.
     */

    public InteractiveCloth clothPrefab;
    public Transform parent;
    public Collider[] attachedColliders;
    public Transform nonClothPlaceholder;

    void Start()
    {
        if (nonClothPlaceholder)
            nonClothPlaceholder.gameObject.SetActive(false);

        // The cloth is created unparented at this transform's position and rotation, then
        // reparented.
        InteractiveCloth cloth = Instantiate(clothPrefab, transform.position, transform.rotation) as InteractiveCloth;
        cloth.transform.parent = parent;

        // Each listed collider is attached to the new cloth; an empty array leaves it unattached.
        foreach (Collider col in attachedColliders)
            cloth.AttachToCollider(col);
    }

}
