/*
 * Holds one sausage character's rig and drives it. initialize caches the model's joints,
 * rigidbodies, colliders and hinges and records each bone's rest pose, which reset later restores
 * along with the mesh, materials and physics state. loadSkin swaps the torso material and
 * instantiates five accessory pieces, linking them to pivots that updateBody follows. Bones are
 * posed either by hand through updateBone, which keeps each segment at its recorded distance from
 * the previous one, or by physics once setRagdoll turns hinges and gravity on. initialize must run
 * before the other methods, since they read the arrays it fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using SausageRun;

[Serializable]
public class BodyType
{
    public SausageType type;
    public GameObject model;
    public SkinnedMeshRenderer renderer;
    public BodyPivot hatPivot;
    public BodyPivot headPivot;
    public BodyPivot armsPivot;
    public BodyPivot beltPivot;
    public BodyPivot legsPivot;
    public Transform[] boneTransform;
    public Animator Blisters;
    public Animator Ice;
    public Transform cutTransform;
    public Transform originalCutParent;
    public List<Transform> threeSliceTransforms;

    public Animator currentHat;
    public Animator currentHead;
    public Animator currentArms;
    public Animator currentBelt;
    public Animator currentLegs;

    public GameObject bunFront;
    public GameObject bunBack;

    /// <summary>
    /// Filled by initialize from the model's children, inactive ones included; the physics arrays
    /// are paired with bones by index, and entry 0 is treated as the root.
    /// </summary>
    Joint[] boneList;
    Transform[] transformList;
    Rigidbody2D[] rbList;
    Collider2D[] colList;
    HingeJoint2D[] hjList;

    /// <summary>
    /// Rest pose. jointPosition has one entry per bone, while jointRotation and jointDistance have
    /// one fewer, with entry i-1 describing bone i relative to bone i-1. Four bones give four
    /// positions and three rotations and distances.
    /// </summary>
    Vector3[] jointPosition;
    Quaternion[] jointRotation;
    float[] jointDistance;
    Mesh originalMesh;

    public List<GameObject> choppedPart;

    public void initialize()
    {
        originalCutParent = cutTransform.parent;
        //load the joints
        boneList = model.GetComponentsInChildren<Joint>(true);
        transformList = new Transform[boneList.Length];
        for (int i = 0; i < transformList.Length; i++) 
        {
            transformList[i] = boneList[i].transform;
        }
        rbList = model.GetComponentsInChildren<Rigidbody2D>(true);
        colList = model.GetComponentsInChildren<Collider2D>(true);
        hjList = model.GetComponentsInChildren<HingeJoint2D>(true);

        jointPosition = new Vector3[boneList.Length];
        jointRotation = new Quaternion[boneList.Length-1];
        jointDistance = new float[boneList.Length-1];

        // Colliders start as triggers, so the body overlaps instead of colliding until
        // setRagdoll(true).
        foreach (var col in colList)
        {
            col.isTrigger = true;
        }
        
        for (int i = 0; i < boneList.Length; i++)
        {
            // Only the first rigidbody is kinematic. The rest are dynamic but weightless with
            // their hinges off, so nothing falls while the bones are posed by hand.
            if (i < rbList.Length)
            {
                rbList[i].gravityScale = 0;
                rbList[i].isKinematic = (i <= 0);
            }
            if (i < hjList.Length)
            {
                hjList[i].enabled = false;
            }

            jointPosition[i] = boneList[i].transform.localPosition;
            if (i > 0)
            {
                jointRotation[i - 1] = boneList[i].transform.localRotation;
                jointDistance[i - 1] = Vector3.Distance(boneList[i - 1].transform.position, boneList[i].transform.position);
            }
        }

        // Kept so reset can put the mesh back after it has been swapped.
        originalMesh = renderer.sharedMesh;
        ResetMaterial();
    }

    public void reset()
    {
        // Pieces cut off earlier are destroyed and the list starts fresh.
        foreach (var part in choppedPart)
        {
            UnityEngine.Object.Destroy(part);
        }
        choppedPart = new List<GameObject>();
        ResetAnimators();
        renderer.sharedMesh = originalMesh;

        foreach (var col in colList)
        {
            col.isTrigger = true;
        }
        
        //reset the joints
        for (int i = 0; i < rbList.Length; i++)
        {
            // Clears leftover motion and returns to the non-ragdoll state that initialize sets up.
            rbList[i].velocity = Vector2.zero;
            rbList[i].angularVelocity = 0;
            rbList[i].gravityScale = 0;
            if (i < hjList.Length)
            {
                hjList[i].enabled = false;
            }
            rbList[i].isKinematic = (i <= 0);
        }

        for (int i = 0; i < boneList.Length; i++)
        {
            // Reactivates every bone and restores its rest pose. The root has no stored rotation,
            // so it gets identity.
            boneList[i].gameObject.SetActiveCustom(true);
            boneList[i].transform.localPosition = jointPosition[i];
            boneList[i].transform.localRotation = (i > 0) ? jointRotation[i - 1] : Quaternion.identity;
        }

        // Accessories snap to the restored pivots before the colors are reset.
        updateBody();
        resetColor();
    }

    public void ResetMaterial()
    {
        renderer.material.SetInt("_Is_Frozen", 0);
        // The fourth component of _Blend is 0 here and 1 in burn. Together with the white or gray
        // tint, these are the values the two looks switch between.
        renderer.material.SetVector("_Blend", new Vector4(1, 1, 1, 0));
        renderer.material.color = Color.white;
    }

    private void ResetAnimators()
    {
        // Hides the ice effect's parent and sends Reset to the blister animator.
        Ice.ToggleParentActive(false);
        Blisters.SetAnimationTrigger("Reset");
    }

    public void resetColor()
    {
        ResetMaterial();
        
        hatPivot.setColor(Color.white);
        headPivot.setColor(Color.white);
        armsPivot.setColor(Color.white);
        beltPivot.setColor(Color.white);
        legsPivot.setColor(Color.white);
    }

    /// <summary>
    /// Burned look: _Blend's fourth component becomes 1 and the material and all five pivots turn
    /// gray. resetColor undoes it.
    /// </summary>
    public void burn()
    {
        renderer.material.SetVector("_Blend", new Vector4(1, 1, 1, 1));
        renderer.material.color = Color.gray;
        
        hatPivot.setColor(Color.gray);
        headPivot.setColor(Color.gray);
        armsPivot.setColor(Color.gray);
        beltPivot.setColor(Color.gray);
        legsPivot.setColor(Color.gray);
    }

    /// <summary>
    /// Moves each loaded accessory to its pivot's position and up direction, skipping empty slots.
    /// It must run after bones move, or pieces lag behind the body.
    /// </summary>
    public void updateBody()
    {
        if (currentHat != null)
        {
            currentHat.transform.position = hatPivot.transform.position;
            currentHat.transform.up = hatPivot.transform.up;
        }
        if (currentHead != null)
        {
            currentHead.transform.position = headPivot.transform.position;
            currentHead.transform.up = headPivot.transform.up;
        }
        if (currentArms != null)
        {
            currentArms.transform.position = armsPivot.transform.position;
            currentArms.transform.up = armsPivot.transform.up;
        }
        if (currentBelt != null)
        {
            currentBelt.transform.position = beltPivot.transform.position;
            currentBelt.transform.up = beltPivot.transform.up;
        }
        if (currentLegs != null)
        {
            currentLegs.transform.position = legsPivot.transform.position;
            currentLegs.transform.up = legsPivot.transform.up;
        }
    }

    /// <summary>
    /// index must be at least 1, because the stored rotation, distance and anchor bone all come
    /// from entry index-1. Nothing happens while the model is inactive in the hierarchy.
    /// </summary>
    public void updateBone(int index, float angle, Vector3 direction)
    {
        if (model.activeInHierarchy)
        {
            Vector3 axis = transformList[index].InverseTransformDirection(Vector3.forward);
            Quaternion q = Quaternion.AngleAxis(angle, axis);

            // The rest local rotation is turned by angle degrees about world forward, expressed in
            // the bone's own space. The bone is then placed at the previous bone plus direction
            // times the rest distance: a distance of 0.5 and a direction of (0,1,0) put it 0.5
            // above. A unit direction keeps the segment length.
            transformList[index].localRotation = jointRotation[index - 1] * q;
            transformList[index].position = transformList[index - 1].position + (direction * jointDistance[index - 1]);
        }
    }


    /// <summary>
    /// Scratch fields that loadSkin reuses for each piece as it sets it up.
    /// </summary>
    GameObject piece;
    Transform pieceTransform;

    /// <summary>
    /// Builds a resource path from a size bucket, the skin and the part, then loads it through
    /// ResourcesManager. HoneyBun and Smoked map to medium, GillFin and Weisswurst to small, and
    /// Blutwurst and FireBoots to large.
    /// </summary>
    private T load<T>(SausageType playerType, SkinType type, string part) where T : UnityEngine.Object
    {
        string size = string.Empty;
        switch (playerType)
        {
            case SausageType.HoneyBun:
            case SausageType.Smoked:
                size = StringHelper.medium;
                break;
            case SausageType.GillFin:
            case SausageType.Weisswurst:
                size = StringHelper.small;
                break;
            case SausageType.Blutwurst:
            case SausageType.FireBoots:
                size = StringHelper.large;
                break;
        }
        string resourcePath = StringHelper.GetSkinResourceFolder(type, size, part);
        // With bundles on, only the last path segment is used as the name, so a path a/b/c loads
        // c.
        string[] parts = resourcePath.Split('/');

        // resource bundle name
        string resource = parts.LastOrDefault();

        // get whether or not we're loading from a bundle
        bool isFromBundle = SausageRun.Settings.GameSettings.Instance.useResourceBundles;

        // load from bundle
        if (isFromBundle) resourcePath = resource;

        // load resource
        return ResourcesManager.LoadResource<T>(resourcePath, isFromBundle);
    }

    public void loadSkin(SkinType type)
    {
        // The torso gets the skin's material and is forced onto the Custom/Sausage shader.
        renderer.material = load<Material>(this.type, type, StringHelper.torso);
        renderer.material.shader = Shader.Find("Custom/Sausage");

        //hat
        if (currentHat != null)
        {   
            // Unity defers Destroy to the end of the frame. The replacement is instantiated
            // straight after.
            GameObject.Destroy(currentHat.gameObject);
        }

        // Each piece is parented under the model at zero local offset and rotation, and the slot
        // keeps its Animator. updateBody later moves it onto its pivot.
        piece = GameObject.Instantiate(load<GameObject>(this.type, type, StringHelper.hat), Vector3.zero, Quaternion.identity);
        pieceTransform = piece.transform;
        pieceTransform.parent = model.transform;
        pieceTransform.localPosition = Vector3.zero;
        pieceTransform.localRotation = Quaternion.identity;
        currentHat = pieceTransform.GetComponent<Animator>();

        //head
        if (currentHead != null)
        {
            GameObject.Destroy(currentHead.gameObject);
        }

        piece = GameObject.Instantiate(load<GameObject>(this.type, type, StringHelper.head), Vector3.zero, Quaternion.identity);
        pieceTransform = piece.transform;
        pieceTransform.parent = model.transform;
        pieceTransform.localPosition = Vector3.zero;
        pieceTransform.localRotation = Quaternion.identity;
        currentHead = pieceTransform.GetComponent<Animator>();

        //arms
        if (currentArms != null)
        {
            GameObject.Destroy(currentArms.gameObject);
        }

        piece = GameObject.Instantiate(load<GameObject>(this.type, type, StringHelper.arms), Vector3.zero, Quaternion.identity);
        pieceTransform = piece.transform;
        pieceTransform.parent = model.transform;
        pieceTransform.localPosition = Vector3.zero;
        pieceTransform.localRotation = Quaternion.identity;
        currentArms = pieceTransform.GetComponent<Animator>();

        //belt
        if (currentBelt != null)
        {
            GameObject.Destroy(currentBelt.gameObject);
        }
        piece = GameObject.Instantiate(load<GameObject>(this.type, type, StringHelper.belt), Vector3.zero, Quaternion.identity);
        pieceTransform = piece.transform;
        pieceTransform.parent = model.transform;
        pieceTransform.localPosition = Vector3.zero;
        pieceTransform.localRotation = Quaternion.identity;
        currentBelt = pieceTransform.GetComponent<Animator>();

        //legs
        if (currentLegs != null)
        {
            GameObject.Destroy(currentLegs.gameObject);
        }

        piece = GameObject.Instantiate(load<GameObject>(this.type, type, StringHelper.legs), Vector3.zero, Quaternion.identity);
        pieceTransform = piece.transform;
        pieceTransform.parent = model.transform;
        pieceTransform.localPosition = Vector3.zero;
        pieceTransform.localRotation = Quaternion.identity;
        currentLegs = pieceTransform.GetComponent<Animator>();

        //link up pivots
        hatPivot.set(currentHat.gameObject);
        headPivot.set(currentHead.gameObject);
        armsPivot.set(currentArms.gameObject);
        beltPivot.set(currentBelt.gameObject);
        legsPivot.set(currentLegs.gameObject);

        // Once the pivots are linked, the pieces snap into place, and then the new material and
        // pieces are reset to white.
        updateBody();
        resetColor();
    }


    public void setRagdoll(bool enabled)
    {
        // Colliders are solid only while the ragdoll is on; turned off, they stay triggers as in
        // initialize and reset.
        foreach (var col in colList)
        {
            col.isTrigger = !enabled;
        }
        
        for (int i = 0; i < rbList.Length; i++)
        {
            if (i < hjList.Length)
            {
                hjList[i].enabled = enabled;
            }

            // When enabled, even the root body becomes dynamic, so the whole chain falls under
            // gravity 1. When disabled, it returns to the posed state: root kinematic, gravity 0,
            // hinges off.
            rbList[i].isKinematic = (i == 0 && !enabled);
            rbList[i].gravityScale = (enabled) ? 1 : 0;
        }
    }

    /// <summary>
    /// Makes every body kinematic and turns hinges off. Colliders and gravity scale are left as
    /// they were.
    /// </summary>
    public void removePhysics()
    {
        for (int i = 0; i < rbList.Length; i++)
        {
            rbList[i].isKinematic = true;
            if (i < hjList.Length)
            {
                hjList[i].enabled = false;
            }
        }
    }
    
    /// <summary>
    /// Depth-first search by substring of the name. It checks the container before its children, in
    /// child order, and returns the first match or null. The if(found) test uses Unity's object
    /// truth check.
    /// </summary>
    public GameObject findGameObjectIn(string name, GameObject container)
    {
        if(container.name.Contains(name))
        {
            return container;
        }
        
        foreach(Transform child in container.transform) 
        {
            GameObject found = findGameObjectIn(name, child.gameObject);
            if(found)
            { 
                return found;
            }
        }
        return null;        
    }
    
    /// <summary>
    /// Walks part's subtree children-first. For every object other than child, it makes the
    /// rigidbody kinematic and destroys the hinge and collider. Recursion stops at child, so child
    /// and its descendants keep their components.
    /// </summary>
    public void removeStuffFromAllButChild(GameObject part, GameObject child)
    {
        foreach(Transform childTransform in part.transform) 
        {
            if (part != child) removeStuffFromAllButChild(childTransform.gameObject,child);
        }
        if (part != child)
        {
            if (part.GetComponent<Rigidbody2D>())
            {
                part.GetComponent<Rigidbody2D>().isKinematic = true;
            }
            if (part.GetComponent<HingeJoint2D>())
            {
                GameObject.Destroy(part.GetComponent<HingeJoint2D>());
            }
            if (part.GetComponent<Collider2D>())
            {
                GameObject.Destroy(part.GetComponent<Collider2D>());
            }
            // Objects named Head, Arms, Belt or Legs also have their BodyPivot deactivated. Hat is
            // not in this list.
            switch (part.name)
            {
                case "Head":
                case "Arms":
                case "Belt":
                case "Legs":
                    part.GetComponent<BodyPivot>().deactivate();
                    break;
                default:
                    break;
            }
        }
    }
}
