/*
 * Checks the weapon data asset, the saved weapon ownership and the first scenes of a run. The
 * first test loads the asset from resources and needs no running game. The other two begin with
 * Play.Start and read state through Prefs.Instance and SceneManager.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DataTests
{
    [Fact]
    public void BestOfQueriesOnTheShippedWeaponsKeepTheEarliestOnATie()
    {
        var info = (WeaponsInfo)Resources.Load("Data/Weapons/WeaponsInfo");
        // The asset order matters: the best-of expectations below name the earlier weapon on a
        // tie, so reordering the list changes them.
        Assert.Equal(new[] { "Pistol", "MP5", "AK47", "M4" }, info.weapons.Select(w => w.weaponName));
        Assert.Equal("AK47", info.BestDamageWeapon.weaponName);
        Assert.Equal("M4", info.BestAmmoWeapon.weaponName);
        Assert.Equal("MP5", info.BestMagazineWeapon.weaponName);
        Assert.Equal("M4", info.BestAccuracyWeapon.weaponName);
        Assert.Equal(2, info.IndexOf(info.weapons[2]));
        // IndexOf matches the instance, not the name, so a new weapon named like an entry gives
        // -1.
        Assert.Equal(-1, info.IndexOf(new Weapon { weaponName = "AK47" }));
    }

    [Fact]
    public void OnlyTheFirstWeaponIsOwnedUntilSet()
    {
        Play.Start();
        Assert.True(Prefs.Instance.HasWeapon(0));
        Assert.False(Prefs.Instance.HasWeapon(1));
        Prefs.Instance.SetHasWeaponStatus(1, true);
        Assert.True(Prefs.Instance.HasWeapon(1));
    }

    [Fact]
    public void PlayerStartsAtTheLoadingSceneAndOpensTheMenu()
    {
        Play.Start();
        Assert.Equal("start", SceneManager.GetActiveScene().name);
        // Clicking a button that is not active does not fail the script; it is only logged, which
        // the next assert relies on.
        Play.Do("wait 3", "click Nope");
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
        Assert.Contains("no active button Nope", Play.Log);
    }
}
