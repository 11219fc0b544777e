/*
 * Base drawable scene that fetches the shared Input service during Initialize, creates its own
 * SpriteBatch when content loads, and counts updates in mTime for subclasses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;


namespace JewelryMaster
{
	public class SceneBase : DrawableGameComponent
	{
		//----------
		//	member
		//----------
		
		protected Input input;
		protected SpriteBatch spriteBatch;
		protected int mTime;
		
		
		//--------------
		//	constructor
		//--------------
		
		public SceneBase( Game game )
		: base( game )
		{
		}
		
		
		//--------------------
		//	public method
		//--------------------
		
		public override void Initialize()
		{
			input = (Input)Game.Services.GetService( typeof( Input ) );
			
			base.Initialize();
		}
		

		protected override void LoadContent()
		{ 
			spriteBatch = new SpriteBatch( GraphicsDevice );

		}

		
		protected override void UnloadContent()
		{
		}

		
		public override void Update( GameTime gameTime )
		{
			// Rises by one on every Update call regardless of gameTime, so it counts frames, not
			// seconds.
			mTime++;
			
			base.Update( gameTime );
		}

		
		public override void Draw( GameTime gameTime )
		{
			base.Draw( gameTime );
		}
		
		
	}// class SceneBase

}// namespace JewelryMaster
