using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using ColorHuntMag;
using Xunit;

// Form1 draws on one display and shares scores.xml: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ColorMag.Tests
{
	/// <summary>
	/// Form1 made and shown as Main does, its private members reached by reflection.
	/// </summary>
	public sealed class Game : IDisposable
	{
		public readonly Form1 Form = new Form1();

		public Game()
		{
			this.Form.Show();
		}

		public T Get<T>(string name)
		{
			return (T)Field(name).GetValue(this.Form);
		}

		public void Set(string name, object value)
		{
			Field(name).SetValue(this.Form, value);
		}

		public object Call(string name, params object[] args)
		{
			MethodInfo method = typeof(Form1).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Single(m => m.Name == name && m.GetParameters().Length == args.Length);
			try
			{
				return method.Invoke(this.Form, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// One timer tick, with the given milliseconds since the previous one.
		/// </summary>
		public void Round(int ms = 0)
		{
			this.Set("oldTicks", Environment.TickCount - ms);
			this.Call("gameRound");
		}

		/// <summary>
		/// Jeu > Nouveau on a level (1 to 3), then an empty board whose tiles all have the given
		/// colour, with no random demons, bombs or bonuses.
		/// </summary>
		public Landscape Start(int level, int tile)
		{
			this.Call("niveau" + level + "_Click", null, EventArgs.Empty);
			this.Call("newGameItem_Click", null, EventArgs.Empty);
			Landscape land = new Landscape(9, 9, 0);
			for (int i = 0; i < 9; i++)
			{
				for (int j = 0; j < 9; j++)
				{
					land.tiles[i, j] = tile;
				}
			}
			this.Set("land", land);
			this.Set("CHANCES_DEMON", 0);
			this.Set("CHANCES_BOMB", 0);
			this.Set("CHANCES_BONUS", 0);
			return land;
		}

		public void Dispose()
		{
			// as when Main's message loop ends: no more ticks on a closed form
			this.Get<System.Windows.Forms.Timer>("timer1").Enabled = false;
			this.Form.Close();
			this.Form.Dispose();
		}

		private static FieldInfo Field(string name)
		{
			return typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}
	}
}
