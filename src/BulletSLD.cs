/*
 * Flies an artillery shell on an arc to target and applies damage where it lands. Start fixes the
 * horizontal speed, picks an upward speed so the climb lasts half the flight, and sets a pitch
 * that turns steadily from nose-up to nose-down. Update follows that arc until the shell drops
 * below the target's height. It then spawns the explosion once and hits the player or nearby
 * enemies, plus the crystal.
 */
using System;
using System.Collections.Generic;
using Hotfix;
using UnityEngine;

public class BulletSLD : MonoBehaviour
{
    public const float g = 9.8f;
    private Vector3 target;
    public float speed = 60;
    private int damage;
    private float verticalSpeed;
    private Vector3 moveDirection;

    float angleSpeed;//子弹的转动速度
    float angle;

    public bool playerTarget;
    
    public void init(Vector3 target, int damage, bool playerTarget)
    {
        this.damage = damage;

        this.target = target;
        
        this.playerTarget = playerTarget;
    }
    

    void Start()
    {
        // For 120 units at speed 60 the flight is 2 s, so time is 1 s, verticalSpeed 9.8, and the
        // launch pitch atan(9.8/60) is about 9.3 degrees, reaching 0 at the apex. If the shell
        // starts on target, time is 0 and angleSpeed becomes NaN.
        float time = Vector3.Distance(transform.position, target) / speed / 2; //获取时间
        this.verticalSpeed = g * time;
        transform.LookAt(target);
        double tan = Math.Atan(this.verticalSpeed / this.speed);
        this.angle = (float)(tan * 180 / Math.PI);
        transform.eulerAngles = new Vector3(-this.angle, transform.eulerAngles.y, transform.eulerAngles.z);
        this.angleSpeed = this.angle / time;
        // Not flattened, so any height difference to target adds to the gravity-driven vertical
        // motion.
        this.moveDirection = this.target-transform.position;
    }
    
    private float time = 0;
    private bool landed = false;

    void Update()
    {               
        if (landed)
            return;

        // The shell lands once it drops below the target's height. landed stops the impact from
        // running again in later frames.
        if (transform.position.y < this.target.y)
        {
            GameObject boom = Instantiate(Resources.Load<GameObject>("Skill/sldbaozha"));
            boom.transform.position = transform.position;
            boom.transform.eulerAngles = new Vector3(-90, 0, 0);
            IO.audioManager.PlayAudio("dapao_fashe1", true, GetComponent<AudioSource>());
            Destroy(GetComponent<ParticleSystem>());
            // The shell's own particles are removed at once while the object lingers 3 s.
            Destroy(gameObject,3);
            landed = true;

            if (playerTarget)
            {
                IO.characterManager.GetPlayer(UserData.currentTank.id).Hit(damage);
            }
            else
            {
                List<EnemyCharacter> enemys = new List<EnemyCharacter>();
                foreach (EnemyCharacter enemy in IO.characterManager.enemyCharacters.Values)
                {
                    if (Vector3.Distance(enemy.transform.position, transform.position) < 12)
                    {
                        enemys.Add(enemy);
                    }
                }

                foreach (var enemy in enemys)
                {
                    enemy.Hit(damage);
                }
            }

            // The crystal check runs for both target kinds; its y is set to the shell's height so
            // the 12-unit test is horizontal.
            Guanka guanka = IO.panelManager.GetPanelInfo(PanelType.FightPanel).container.GetComponent<FightPanel>().guanka;
            if (guanka.crystal != null)
            {
                guanka.crystal.point.y = this.transform.position.y;
                if (Vector3.Distance(guanka.crystal.point, this.transform.position) < 12)
                {
                    guanka.crystal.Hit(damage);
                }
            }
            
            return;
        }
        
        time += Time.deltaTime;
        float verticalSpeed = this.verticalSpeed - g * time;
        transform.Translate(this.moveDirection.normalized * this.speed * Time.deltaTime, Space.World);
        transform.Translate(Vector3.up * verticalSpeed * Time.deltaTime, Space.World);
        float angle = -this.angle + this.angleSpeed * time;
        transform.eulerAngles = new Vector3(angle, transform.eulerAngles.y, transform.eulerAngles.z);

    }
}
