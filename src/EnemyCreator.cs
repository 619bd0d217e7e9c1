/*
 * Spawns enemy prefabs on a 2.5-second timer. Higher levels add a delayed burst through
 * createMore. createOne counts down EnemiesInLevel. In level mode it pauses spawning once the
 * count runs out and makes the last enemy of a boss level big. In endless mode every 40th single
 * spawn becomes big. PauseCreate and SetEnemiesInLevel control it from outside.
 */
using UnityEngine;
using System.Collections;

public class EnemyCreator : MonoBehaviour {

	public Transform m_enemy;
	
	private float creatTime = 2.5f;
	
	/// <summary>
	/// Starting at 1.5, the first spawn comes 1 second after start; PauseCreate(false) resets it
	/// the same way.
	/// </summary>
	private float m_Timer = 1.5f;
	
	private bool isPause = false;
	
	private bool isCreatWave = false;
	private int enemiesInWave;
	private int enemiesCreated;
	private float waveTimeUnit;
	private float waveTimer;
	private float waveCreatTime = 1.0f;
	
	private int LayerOffset = 9;
	
	private int EnemiesInLevel = 10;

	private int EndlessEnemies = 0;
	
	private int m_level = 1;
	
	private bool isEnemyGroupMake = false;
	void Update () {
		if(isPause == true)return;
		m_Timer += Time.deltaTime;
		if(m_Timer>=creatTime){
			m_Timer = 0;
			
			isEnemyGroupMake = false;
			
			if(GameMaster.instance.isSurvivalMod == true && GameValues.getScores() >50 && IfEnemyLack()){
				isEnemyGroupMake = true;
				StartCoroutine(createMore(9));
			}else if(M_GameData.GetInstance().GetThisLevel() >= 40){
				StartCoroutine(createMore(2));
			}else if(M_GameData.GetInstance().GetThisLevel() >= 15){
				StartCoroutine(createMore(1));
			}
			
			createOne();
		}
	}
	
	private bool IfEnemyLack(){
		return false;
	}
	
	IEnumerator createMore(int n){
		for(int i =0;i<n;i++){
			yield return new WaitForSeconds(Random.Range(0,0.3f));
			createOne();
		}
	}
	
	void createOne(){
		if(GameMaster.instance.m_GameState != GameState.Playing) return;
		
		if(!GameMaster.instance.isSurvivalMod){
			if(this.EnemiesInLevel < 1){	
				isPause = true;
				return;
			}
		}
		
		EnemiesInLevel--;
		
		Vector3 pos = this.transform.position;
		pos.x += Random.Range(-50f,100f);
		pos.z += Random.Range(-20f,20f);
		pos.y = 69.64019f;
		Quaternion rot = Quaternion.Euler(0f, 180f, 0f);
		Transform enemy = Instantiate(m_enemy,pos,rot) as Transform;
		// The post-decrement gives orders 110 down to 101. Once LayerOffset is negative, C# %
		// yields 0 to -9, so orders then cycle from 101 down to 92.
		enemy.FindChild("Enemy_A").GetComponent<MeshRenderer>().sortingOrder = 101 + LayerOffset--%10;
		
		//if the enemies are numerous, a big enemy will be at
		
		if(GameMaster.instance.isSurvivalMod){
		
			EndlessEnemies++;
			if(EndlessEnemies % 40 == 0 && isEnemyGroupMake == false){
				enemy.GetComponent<enmeyControl>().SetBigEnemy();
			}
		}else {
			m_level = M_GameData.GetInstance().GetThisLevel();
			//if Boss Time
			if(EnemiesInLevel == 0){
				// && binds before ||, so boss levels are 18, 21, 24 and so on, plus 49.
				if((m_level - 18)%3 == 0&& m_level >= 18 || m_level == 49){
					enemy.GetComponent<enmeyControl>().SetBigEnemy();
					GameMaster.instance.SetBossState(true);
				}
			}
			
			GameMaster.instance.TryGuide(1,2.3f);
		}
	}
	
	public void PauseCreate(bool TorF){
		isPause = TorF;
		if(!TorF)
			m_Timer = 1.5f;
	}

	public void SetEnemiesInLevel(int n){
		EnemiesInLevel = n;
		EndlessEnemies = 0;
	}
	
	public void creatWave(int Num){
		isCreatWave = true;
		enemiesInWave = Num;
		enemiesCreated = 0;
		waveCreatTime = 1.0f;
		waveTimeUnit = waveCreatTime / enemiesInWave;
	}
}
