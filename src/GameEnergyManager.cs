/*
 * Lazily created singleton over Energy's stored values. Each change reloads Energy, adjusts one
 * field and saves at once, while getCurrentEnergy reads the in-memory instance without loading.
 */
using System;

public class GameEnergyManager {
	
	private static GameEnergyManager INSTANCE = null;

	private GameEnergyManager() {	}

	public static int PER_LEVEL_ENERGY_CONSUMPTION = 10;
	public static int ENERGY_LEVEL_INCREMENT = 2;

	public static GameEnergyManager GetInstance() {

		if(INSTANCE == null) {
			INSTANCE = new GameEnergyManager();
		}

		return INSTANCE;

	}

	public void ConsumeLevelEquivalentEnergy() {

		Energy.Load();

		// Subtracts 10 per level without a lower bound check.
		Energy.GetInstance().CurrentEnergy -= PER_LEVEL_ENERGY_CONSUMPTION;

		Energy.Save();

	}

	public void UpdateTimeStamp() {

		Energy.Load();

		Energy.GetInstance().LastTimeStampTicks = DateTime.Now.Ticks;

		Energy.Save();

	}

	public void EnergyIncrement() {

		Energy.Load();

		Energy.GetInstance().CurrentEnergy += ENERGY_LEVEL_INCREMENT;
		
		Energy.Save();

	}
	
	public int getCurrentEnergy() { 
		return Energy.GetInstance().CurrentEnergy; 
		}

}
