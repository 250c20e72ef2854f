using System;
using System.Collections;
using System.IO;

namespace Lorvitia
{
	public class Khr1
	{
		public static int [] homeposition = new int [24];
		public Khr1()
		{
		}
	}
	public class Pose 
	{
		public Pose()
		{
		}
	}
	public class Motion
	{
		public Motion()
		{
		} 
	}
	public class NovaEditer
	{
		private int [] trim = new int [] {100,100,100,100,100,100,100,100,
											100,100,100,100,100,100,100,
											100,100,100,100,100,100,100,
											100,100};

		PlayScript plsc;
		private int speed = 1;
		private int wait = 1;
		private float timestamp;
		private bool playing = false;
		public event System.EventHandler ModelMoved;
		public NovaEditer()
		{
		}
		#region GetterandSetter
		public int Speed
		{
			get{ return speed;}
			set
			{
				if( value > 9 )
					speed = 9;
				else if( value < 1 )
					speed = 1;
				else
					speed = value;
			}
		}
		public int Wait
		{
			get{ return wait;}
			set
			{
				if( value > 9)
					wait = 9;
				else if( value < 1 )
					wait = 1;
				else
					wait = value;
			}
		}
		public int [] Trim
		{
			get{ return trim;}
			set{ trim = value;}
		}
		public bool Playing
		{
			get{ return playing;}
			set{ playing = value;}
		}
		// 最初のMOVEの姿勢からトリムを引いたもの(モデルの角度)
		public int [] StartPose
		{
			get
			{
				int [] pose = new int[24];
				for( int i = 0; i < 24; i ++ )
					pose[i] = plsc.StartPose[i] - trim[i];
				return pose;
			}
		}
		#endregion
		public bool StructScript( string [] script, out bool suc )
		{
			plsc = new PlayScript( script.Length );
			bool thereIsError = false;
			bool isFrame = false;
			CompileFailedException except = new CompileFailedException("invalid scripts are inputed ");

			for( int i = 0; i < script.Length; i ++ )
			{
				if( !script[i].StartsWith("#") && !script[i].Equals("") )
				{
					string instruction = script[i];
					string [] item = instruction.Split(new char [] {',',' '} );

					if( (item[0].Equals("MOVE") || item[0].Equals("move") ) )
					{
						if( item.Length > 1 && ( item[1].Equals("G24") || item[1].Equals("g24") ) )
						{
							int [] next = new int[24];
							try
							{
								bool break2 = false;
								for( int k = 0 ; k < 24; k ++ )
								{
									next[k] = Convert.ToInt32( item[k+2] );
									
									if( next[k] > 190 || next[k] < 10 )
									{
										thereIsError = true;
										except.addError( "line:" + i +  " unavailable value on MOVE G24");
										break2 = true;
										break;
									}
								}
								if(break2) continue;
							}
							catch
							{
								thereIsError = true;
								except.addError( "line:" + i +  " error occurred on MOVE G24");
								continue;
							}
							isFrame = true;
							plsc.setMove( next );
							continue;
						}
					}
					if( (item[0].Equals("WAIT") || item[0].Equals("wait") ) )
					{
						try{
							float waittime = Convert.ToInt32(item[1])/1000.0f;
							if( waittime <= 0.0f )
							{
								thereIsError = true;
								except.addError( "line:" + i +  " unavailable value on WAIT");
								continue;
							}
							plsc.setWait( waittime );
						}
						catch
						{
							thereIsError = true;
							except.addError( "line:" + i +  " error occurred on WAIT");
						}
					}
					else if( (item[0].Equals("SPEED") || item[0].Equals("speed") ) )
					{
						try
						{
							int s = Convert.ToInt32( item[1] );
							if( s < 1 )
							{
								thereIsError = true;
								except.addError( "line:" + i + " unavailable value on SPEED");
								continue;
							}
							plsc.setSpeed( s );
						}
						catch
						{
							thereIsError = true;
							except.addError( "line:" + i +  " error occurred on SPEED");
						}
					}
					else if( (item[0].Equals("PTP") || item[0].Equals("ptp") ) )
					{
						if( item.Length > 1 && ( item[1].Equals("allon") || item[1].Equals("ALLON") ) )
							plsc.PTP = true;
						else if( item.Length > 1 && ( item[1].Equals("alloff") || item[1].Equals("ALLOFF") ) )
							plsc.PTP = false;
						else
						{
							thereIsError = true;
							except.addError( "line:" +i +" unavailable value on PTP");
						}
					}
					else
					{
						thereIsError = true;
						except.addError( "line:" +i +" such command does not exist");
					}
				}	
			}
			suc = isFrame;
			if( plsc.Count == 0 )
				suc = false;

			if( thereIsError )
			{
				throw except;
			}
			return true;
		}
		public void start()
		{
			timestamp = 0.0f;
			playing = true;
			plsc.Play();
		}
		public void stop()
		{
			playing = false;
			if( ModelMoved != null )
				ModelMoved( null, System.EventArgs.Empty );
		}
		public ArrayList onPlay( float elapsedTime )
		{
			timestamp += elapsedTime;

			if( !plsc.onPlay( timestamp, elapsedTime ) )
				stop();

			return plsc.Delta;
		}

		#region File IO  
		public Object ReadFile( System.String filename )
		{
			if( filename.IndexOf(".rsf") > 0 )
				return OpenNormalFile( filename );
			else
				throw new NotSapportedException("Do not sapport such file-type!");
		}
		public string [] OpenNormalFile( string fileName )
		{
			ArrayList ar = new ArrayList();
			FileStream fs = null;
			try
			{
				fs = new FileStream( fileName, FileMode.Open );
				StreamReader sr = new StreamReader( fs );
				sr.ReadLine();  // the first two lines are info tags
				sr.ReadLine(); 
				string line;
				while( ( line = sr.ReadLine() ) != null )
				{
					// readLine also separates calriege-return symbol.
					ar.Add( line );
				}
				sr.Close();
				fs.Close();

				string [] nakami = new string[ar.Count ];
				ar.CopyTo( nakami );
				return nakami;
			}
			catch( FileNotFoundException)
			{
				return null;
			}
			finally
			{
				if( fs != null )
					fs.Close();
			}
		}
		public void WriteFile( string filename )
		{
		}
		public void WriteString( string fileName, string [] nakami )
		{
			FileStream fs = null;
			try
			{
				fs = new FileStream( fileName, FileMode.Create );
				StreamWriter sw = new StreamWriter( fs );
				sw.AutoFlush = true;
				string info = "This is roboScripts file!";
				sw.WriteLine( info );
				info = "Do not edit this contents!";
				sw.WriteLine( info );
				
				for( int i = 0; i < nakami.Length; i ++ )
				{
					sw.WriteLine( nakami[ i ] );
				}
				sw.Close();
				fs.Close();
			}
			finally
			{
				if( fs != null )
					fs.Close();
			}
		}
		#endregion
	}
	public class CompileFailedException : Exception
	{
		#region getter
		public ArrayList Error
		{
			get { return errors; } 
		}
		#endregion
		private ArrayList errors;

		public CompileFailedException( string error ) : base( error )
		{
			errors = new ArrayList();
		}
		public void addError( string error )
		{
			errors.Add( error );
		}
	}
	public class NotSapportedException : Exception
	{
		public NotSapportedException( string error ) : base( error )
		{
		}
	}
	public class PlayScript
	{
		//--------------------------------------------------//
		float [] timeTable;		// capacity
		int count;				// total Script count
		int [] old;
		int [] start;
		int capacity;
		int location;
		private float Margin
		{
			get{ return speed * 0.5f; }
		}
		private int speed = 1;
		private bool ptp;
		ArrayList [] MotionSet;
		bool endPlay;
		ArrayList delta;

		public int [] StartPose
		{
			get{ return start; }
		}
		public int Count
		{
			get{ return count; }
		}
		public bool PTP
		{
			set{ ptp = value; }
		}
		public PlayScript()
		{
			capacity  = 100;
			timeTable = new float[ 100 ];
			MotionSet = new ArrayList[ 100 ];
			delta = new ArrayList();
			ptp = false;
		}
		public PlayScript( int capa )
		{
			capacity = capa;
			timeTable = new float[ capa ];
			MotionSet = new ArrayList[ capa ];
			delta = new ArrayList();
			ptp = false;
		}
		public void setSpeed( int sp )
		{
			speed = sp;
		}
		public void setMove( int [] next )
		{
			int d = 0;
			if( old != null )
			{
				MotionSet[count] = new ArrayList();
				for( int i = 0; i < 24; i ++ )
				{
					d = next[i] - old[i];
					if( d != 0 )
					{
						MoveFragment mf = new MoveFragment();
						mf.CH = i;
						if( ptp )
							mf.func = new PTPfunc( Margin, Margin/4.0f, d );
						else
							mf.DeltaAngle = d / Margin;
						MotionSet[count].Add( mf );
					}
				}
				if( count == 0 )
					timeTable[count] = Margin;
				else
					timeTable[count] = timeTable[count-1] + Margin;
				old = next;
				count ++;
			}	
			else
			{
				old = next;		// defalt is former value
				start = next;
			}
		}
		public void setWait( float time )
		{
			if( count == 0 )
			{
				timeTable[count] = time;
				MotionSet[count] = new ArrayList();
				count ++;
			}
			else
			{
				timeTable[count] = timeTable[count-1] + time;
				MotionSet[count] = new ArrayList();
				count ++;
			}
		}
		public void Play()
		{
			location = 0;
			endPlay = false;
			// A replay starts every PTP curve from its beginning again.
			for( int i = 0; i < count; i ++ )
				foreach( MoveFragment mf in MotionSet[i] )
					if( mf.func != null )
						mf.func.Reset();
		}
		public ArrayList Delta
		{
			get{ return delta; }
		}
		public bool onPlay( float time, float elapsedTime )
		{
			delta = new ArrayList();
			return PlayCheck( time, elapsedTime );
		}
		public bool PlayCheck( float time, float elapsedTime )
		{
			if( time > timeTable[ location ] )
			{
				if( endPlay )
					return false;
				else
				{
					float res = time - timeTable[ location ];
					foreach( MoveFragment mf in MotionSet[location] )
					{
						MoveFragment frag = mf;
						if( frag.func == null )
							frag.elapsed = elapsedTime - res;
						else
							frag.func.Delta( elapsedTime - res, ref frag );
						delta.Add( frag );
					}
					location ++;
					if( location == count )
					{
						location --;
						endPlay = true;
						return true;
					}
					return PlayCheck( time, res );
				}
			}
			else
			{
				foreach( MoveFragment mf in MotionSet[location] )
				{
					MoveFragment frag = mf;
					if( frag.func == null )
						frag.elapsed = elapsedTime;
					else
						frag.func.Delta( elapsedTime, ref frag );
					delta.Add( frag );
				}
				return true;
			}
		}
	}
	public struct MoveFragment
	{
		public float DeltaAngle;
		public float Delta
		{
			get { return DeltaAngle * elapsed; }
		}
		public int CH;
		public float elapsed;
		public PTPfunc func;
		
	}
	public class PTPfunc
	{
		float maxSpeed;
		float PTPtime;
		float timehalf;
		float margin;
		float totaldelta;
		float triangle;
		float grad;
		float lastdelta;
		float time;
		public PTPfunc( float margin, float ptptime, float deltaAngle )
		{
			totaldelta = deltaAngle;
			this.margin = margin;
			PTPtime = ptptime;
			timehalf = margin / 2.0f;
			maxSpeed = deltaAngle / ( margin - PTPtime );
			triangle = ptptime * maxSpeed / 2.0f;
			grad = maxSpeed / ptptime;
		}
		float Culcu( float time )
		{
			if( time > PTPtime )
				return triangle + maxSpeed * ( time - PTPtime );
			else
				return grad * time * time / 2.0f;
		}
		public void Reset()
		{
			time = 0.0f;
			lastdelta = 0.0f;
		}
		public void Delta( float elapsedtime, ref MoveFragment mf )
		{
			time += elapsedtime;
			mf.elapsed = 1.0f;
			if( time > margin )
			{
				mf.DeltaAngle = totaldelta - lastdelta;
				lastdelta = totaldelta;
			}
			else
			{
				if( time > timehalf )
				{
					float res = totaldelta - Culcu( margin - time );
					mf.DeltaAngle = res - lastdelta;
					lastdelta = res;
				}
				else
				{
					float res = Culcu( time );
					mf.DeltaAngle = res - lastdelta;
					lastdelta = res;
				}
			}
		}
	}
}
