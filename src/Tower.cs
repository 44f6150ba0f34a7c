using UnityEngine;

/// <summary>
/// A tower or a castle. At 0 HP or below it falls; a falling castle decides the battle, and the
/// result is saved for the menu's reward chest.
/// </summary>
public class Tower : MonoBehaviour, IDamageble
{
    public Card.Owner owner;
    public float maxHP;
    public float currentHP;
    public HPslider hpSlider;

    void Start()
    {
        currentHP = maxHP;
        // The slider's own Start reads both, so they are set first.
        hpSlider.maxHP = maxHP;
        hpSlider.currentHP = currentHP;
    }

    void Update()
    {
        hpSlider.currentHP = currentHP;

        if (currentHP <= 0) Fall();
    }

    public void TakeDamage(float damage)
    {
        currentHP -= damage;
        hpSlider.OnDamageTaken();
    }

    public float GetCurrentHP()
    {
        return currentHP;
    }

    void Fall()
    {
        GameManager.Instanse.PlayOneShotSound(GameManager.Instanse.towerDestruction);
        GameManager.RemoveAsPotentialTarget(gameObject);
        Destroy(gameObject);

        if (gameObject == GameManager.Instanse.botCaslte)
        {
            GameInfo.win = true;
            GameInfo.winStreak += 1;
            GameManager.Instanse.PlayOneShotSound(GameManager.Instanse.win);
        }
        else if (gameObject == GameManager.Instanse.playerCastle)
        {
            GameInfo.win = false;
            GameInfo.winStreak = 0;
            GameManager.Instanse.PlayOneShotSound(GameManager.Instanse.lose);
        }
        else return;

        GameInfo.Instance.SaveWinAndWinStreak();
        GameInfo.Instance.CheckAchievements();
    }
}
