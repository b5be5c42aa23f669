using UnityEngine;

/// <summary>
/// Builds hero models. A model prefab is named charName-weaponType under CharModelBasePath (one
/// model per hero and gun kind); the gun itself is a prefab named after the gun's modelName under
/// GunModelBasePath, hung on each of the model's gun transforms.
/// </summary>
public static class CharacterModelManager
{
    public static string CharModelBasePath = "Character/";
    public static string GunModelBasePath = "Gun/";

    public static GameObject CreateNewCharacter(string modelName, WeaponData weaponData)
    {
        GameObject prefab = Resources.Load(CharModelBasePath + modelName) as GameObject;
        if (prefab == null)
        {
            Debug.Log("CreateNewCharacter: no model " + modelName);
            return null;
        }
        GameObject go = Object.Instantiate(prefab) as GameObject;
        go.name = modelName;
        if (string.IsNullOrEmpty(go.tag) || go.tag == "Untagged")
        {
            go.tag = "Player";
        }
        return ChangeSameTypeGun(go, weaponData);
    }

    // Puts another gun of the same kind in the model's hands: the old gun meshes under the gun
    // transforms are replaced by the new gun's, and the weapon takes the new gun's name.
    public static GameObject ChangeSameTypeGun(GameObject player, WeaponData weaponData)
    {
        if (player == null || weaponData == null)
        {
            return player;
        }
        Weapon weapon = player.GetComponent<Weapon>();
        if (weapon == null)
        {
            return player;
        }
        weapon.gunName = weaponData.modelName;
        if (weapon.gunTransforms != null)
        {
            foreach (Transform mount in weapon.gunTransforms)
            {
                if (mount == null)
                {
                    continue;
                }
                for (int i = mount.childCount - 1; i >= 0; i--)
                {
                    Transform child = mount.GetChild(i);
                    if (child.name.StartsWith(GunModelName(""), System.StringComparison.Ordinal))
                    {
                        Object.Destroy(child.gameObject);
                    }
                }
                GameObject gunPrefab = Resources.Load(GunModelBasePath + weaponData.modelName) as GameObject;
                if (gunPrefab != null)
                {
                    GameObject gun = Object.Instantiate(gunPrefab) as GameObject;
                    gun.name = GunModelName(weaponData.modelName);
                    gun.transform.parent = mount;
                    gun.transform.localPosition = Vector3.zero;
                    gun.transform.localRotation = Quaternion.identity;
                }
            }
        }
        weapon.refreshGunFlashLight();
        return player;
    }

    private static string GunModelName(string modelName)
    {
        return "GunModel_" + modelName;
    }
}
