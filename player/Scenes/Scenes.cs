namespace Player
{
	/// <summary>
	/// The scene registry: Register calls each scene builder's registration (Engine.RegisterScene), the boot scene
	/// ("Boot") first, since the player starts at the first registered scene.
	/// </summary>
	public static class Scenes
	{
		public static void Register()
		{
			Boot.Register();
			Title.Register(); Loading.Register(); LegalPages.Register();
			ProfileSelect.Register();
			Results.Register();
			Stash.Register();
			ModeSelect.Register(); LevelSelect.Register(); Cutscenes.Register();
			SwipeLevels.Register();
			Hacking.Register();
			Pizza.Register();
			BossLevels.Register();
			Pipes.Register();
			PauseMenu.Register();
			Dojo.Register();
		}
	}
}
