/// <summary>
/// Holds the shared GameEnergyManager, fetched once by the static constructor, and spends one
/// level's energy in its private level-start callback.
/// </summary>
public class GameStatePersistenceManager {

	private static GameEnergyManager GameEnergyManagerInstance;

	public GameStatePersistenceManager() { }

	static GameStatePersistenceManager() {

		GameEnergyManagerInstance = GameEnergyManager.GetInstance();

	}



	private static void LevelStartCallbackFunction() {

		GameEnergyManagerInstance.ConsumeLevelEquivalentEnergy();

	}

}
