// Stand-in for the Unity editor's zombie prefabs (Characters/<Type>): a Zombie-tagged root with the animator (its
// attack, explode and entrance events), the navmesh agent and the script, over a Hip rigidbody with the head, arms,
// legs and the weak spot, each a box collider with its rigidbody for the ragdoll; the bat and the boomer's blast.
using UnityEngine;
using UnityEngine.AI;
using Z = Constants.ZCZombie;

/// <summary>
/// Register adds one factory per prefab path under Characters/ and Fx/, so each zombie is built
/// only when its path is loaded. Body gives each walker and the Boomer the same tagged root,
/// navmesh agent and kinematic box-collider parts. Walker and the Boomer factory then add the
/// speed, animation events and script, with its HP and damage.
/// </summary>
public static class ZombiePrefabs
{
    public static void Register()
    {
        Walker<Walker>(Z.Walker, 100, 10, 1.5f);
        Walker<Walker>(Z.Skinner, 80, 8, 3);
        Walker<Walker>(Z.Swat, 200, 12, 1.2f);
        Walker<Walker>(Z.Creeper, 60, 6, 2.5f);
        Walker<Walker>(Z.Witcher, 150, 20, 1.5f);
        Walker<Nemesis>(Z.Nemesis, 1000, 25, 1.8f);
        Assets.AddPrefab("Characters/Boomer", () =>
        {
            GameObject go = Body("Boomer", 3);
            go.GetComponent<Animator>().SetRootMotion("Move", 1.5f);
            go.GetComponent<Animator>().AddEvent("Attack", 1, "OnAnimExploseEnd");
            Boomer boomer = go.AddComponent<Boomer>();
            boomer.upper = go.transform.Find("Hip/Head");
            boomer.lower = go.transform.Find("Hip");
            return go;
        });
        Assets.AddPrefab("Characters/Bat", () =>
        {
            GameObject go = Node.Add(null, "Bat");
            go.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.2f, 0.3f);
            go.tag = Constants.Tag_Zombie;
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<Bat>().SetDmg(5);
            return go;
        });
        Assets.AddPrefab("Fx/fx_boomer_explosion", () => Node.Add(null, "fx_boomer_explosion"));
    }

    static void Walker<T>(Z type, int hp, float dmg, float speed) where T : Walker
    {
        Assets.AddPrefab("Characters/" + type, () =>
        {
            GameObject go = Body(type.ToString(), 1.5f);
            go.GetComponent<NavMeshAgent>().speed = speed;
            Animator animator = go.GetComponent<Animator>();
            animator.AddEvent("Attack", 1, "OnAnimAttack");
            if (type == Z.Nemesis)
                animator.AddEvent("Entrance", 2, "OnAnimEntranceEnd");
            T zombie = go.AddComponent<T>();
            zombie.type = type;
            zombie.init(hp);
            zombie.SetDmg(dmg);
            return go;
        });
    }

    static GameObject Body(string name, float stoppingDistance)
    {
        GameObject go = Node.Add(null, name);
        go.tag = Constants.Tag_Zombie;
        go.AddComponent<Animator>();
        go.AddComponent<NavMeshAgent>().stoppingDistance = stoppingDistance;
        Transform hip = Part(go.transform, "Hip", new Vector3(0, 1.1f, 0), new Vector3(0.4f, 0.7f, 0.3f));
        Part(hip, "Head", new Vector3(0, 0.55f, 0), new Vector3(0.25f, 0.25f, 0.25f));
        Part(hip, "LeftArm", new Vector3(-0.28f, 0.1f, 0), new Vector3(0.15f, 0.7f, 0.15f));
        Part(hip, "RightArm", new Vector3(0.28f, 0.1f, 0), new Vector3(0.15f, 0.7f, 0.15f));
        Part(hip, "LeftLeg", new Vector3(-0.1f, -0.75f, 0), new Vector3(0.18f, 0.8f, 0.18f));
        Part(hip, "RightLeg", new Vector3(0.1f, -0.75f, 0), new Vector3(0.18f, 0.8f, 0.18f));
        Part(hip, "vulnerableSpot", new Vector3(0, 0.15f, 0.2f), new Vector3(0.15f, 0.15f, 0.1f)).tag = Constants.Tag_ZombieVulnerableSpot;
        return go;
    }

    static Transform Part(Transform parent, string name, Vector3 position, Vector3 size)
    {
        GameObject part = Node.Add<BoxCollider>(parent, name).gameObject;
        part.GetComponent<BoxCollider>().size = size;
        part.AddComponent<Rigidbody>().isKinematic = true;
        part.transform.localPosition = position;
        return part.transform;
    }
}
