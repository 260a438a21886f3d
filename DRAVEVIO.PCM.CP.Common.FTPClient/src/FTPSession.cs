using System;
using System.Collections;
using System.Diagnostics;
using DRAVEVIO.PCM.CP.Common.FTPClient.BaseClasses;
using DRAVEVIO.PCM.CP.Common.FTPClient.Enums;
namespace DRAVEVIO.PCM.CP.Common.FTPClient
{
	/// <summary>
	/// Wrapper class for  Command Collections
	/// <seealso cref = "DRAVEVIO.PCM.CP.Common.FTPClient.BaseClasses.BaseCommand" />
	/// </summary>
	public class FTPSession
	{
		/// <summary>
		/// End of Line Terminator for FTP Commands
		/// </summary>
		const string END_OF_FTPCOMMAND = "\r\n";

		/// <summary>
		/// QUIT Command for FTP Logout
		/// </summary>
		const string QUIT_COMMAND = "QUIT\r\n";

		/// <summary>
		/// Current Response Text
		/// </summary>
		private string _result ;
		/// <summary>
		/// FTP IP address
		/// </summary>
		private string _ip;
		/// <summary>
		/// Port number for FTP Server
		/// </summary>
		private int _port;
		/// <summary>
		/// TimeOut  to receive responses from the FTP
		/// </summary>
		private int _timeout = 10*1000;
		/// <summary>
		/// Port for data transfer
		/// </summary>
		private int _dataport;
		/// <summary>
		/// Socket for control data transfer
		/// </summary>
		private System.Net.Sockets.Socket _controlSocket;
		/// <summary>
		/// Socket for data transfer
		/// </summary>
		private System.Net.Sockets.Socket _dataSocket;
		/// <summary>
		/// Response returned by the FTP Server
		/// </summary>
		private Enums.FTPResponses _currentResponse;
		/// <summary>
		///Previous Command send across to FTP Server
		/// </summary>
		private Enums.FTPResponses _expectedResponse;
		/// <summary>
		/// Name of the file to be transferd
		/// </summary>
		public int DPort;
		private string _listing;
		private int _filesize;
		private DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection col;
		private int m_count = 0;
		private int m_responseCount = 0;
		
		/// <summary>
		/// Ctor Accepts
		/// </summary>
		/// <param name="Server">Machine Name with IP Address</param>
		/// <param name="Port">Port Number for Data Transfer</param>
		public FTPSession(string Server,int Port)
		{
			//permission for making IP connections  
			System.Net.SocketPermission NetPermission = new System.Net.SocketPermission(System.Net.NetworkAccess.Connect,System.Net.TransportType.Tcp,Server,Port);
			
			if(NetPermission.IsUnrestricted())
			{
				//accept the connection
			}
			else
			{
				//No permission for IP operations
				NetPermission.Demand();
			}
			//Create the Control Socket for Conection oriented stream tranfer
			_controlSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork
				,System.Net.Sockets.SocketType.Stream,System.Net.Sockets.ProtocolType.Tcp);
			//Instatiate the IP Address of the FTP Serevr 
			_ip = Server;
			//Port number of the FTP
			_port = Port;
		}

		/// <summary>
		/// Destructor For the Class
		/// </summary>
		~FTPSession()
		{
			
		}
		public virtual void Dispose()
		{
			_controlSocket.Close();
			if(_dataSocket != null)
			{
				if(_dataSocket.Connected)
				{
					_dataSocket.Close();
				}
			}
		}
		/// <summary>
		/// Initialise the Control Socket for Connection
		/// </summary>
		/// <returns>BOOL</returns>
		public bool Initialize()
		{
			bool isConnected = false;
			//Set the Blocking Behaviour to true
			_controlSocket.Blocking = true;
			System.Net.IPEndPoint endPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(_ip),_port);

			try
			{
				//connect to the endpoint uri
				_controlSocket.Connect(endPoint);
			}
			catch(System.Exception)
			{
				throw new System.Exception("Host Machine Not Available");
			}
			//check wether socket connection is established
			if(_controlSocket.Connected)
			{
				isConnected = true;
				_controlSocket.ReceiveTimeout = 10*1000;
				_controlSocket.Ttl = 42;			
			}
			return isConnected;
		}

		/// <summary>
		/// Logout the Connection by closing the connection
		/// </summary>
		/// <returns></returns>
		public bool End()
		{
			byte[] message;
			//check weather we have connection
			if(_controlSocket.Connected)
			{
				try
				{
					// Encode the message
					message = System.Text.Encoding.ASCII.GetBytes(QUIT_COMMAND);
					//Send the request 
					_controlSocket.Send(message);
					//close the connection
					_controlSocket.Close();
					return true;
				}
				catch(System.Net.Sockets.SocketException)
				{
					_controlSocket.Close();
				}
			}
			if(_dataSocket !=null)
			{
				try
				{
					if(_dataSocket.Connected)
					{
						_dataSocket.Close();
						return true;
					}
				}
				catch(System.Net.Sockets.SocketException)
				{
					_dataSocket.Close();
				}
			}
			return false;
		}

		#region Poperties
		public int TimeOut
		{
			get
			{return _timeout;}
			set
			{
				_timeout = value;
			}
		}
		#endregion

		/// <summary>
		/// Command Wrapper
		/// Upon successfull creation of command the send transfer command is raised
		/// </summary>
		/// <param name="commandCollection">Collection wrapper for a command</param>
		/// <returns>BOOL</returns>
		public bool Execute(Collections.CommandCollection commandCollection)
		{
			byte[] message;
			//set the blocking capability to true
			_controlSocket.Blocking = true;
			//inspite of multiple command implemetation the FTP Response will be flushed with only one command
			//multiple response not supported
			foreach(BaseCommand command in commandCollection.Commands)
			{
				//encode the message; end of line terminator
				message = System.Text.Encoding.ASCII.GetBytes(command.Command + END_OF_FTPCOMMAND);

				try
				{
					//send the command request across to FTP server
					if(_controlSocket.Send(message,message.Length,System.Net.Sockets.SocketFlags.None)!=message.Length)
					{
						return false ; 
					}

				}
				catch(System.Net.Sockets.SocketException)
				{
					return false;
				}
			}
			//the expected Reply Code
			_expectedResponse = commandCollection.ExpectedResponse;
			return true;

		}

		/// <summary>
		/// Login to FTP Server with Username abd Password 
		/// </summary>
		/// <param name="UserName">User Name in Plain Text</param>
		/// <param name="Password">Password in PLain Text log in</param>
		/// <returns></returns>
		public bool LogIn(string UserName, string Password)
		{	
			//Create a command Collection with the expected response as 'UserNameOk331"
			//user
			col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("User Name",Enums.FTPResponses.UserNameOK);
			col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.UserCommand(UserName));
			//execute the command		
			if(Execute(col))
			{
				Debug.WriteLine("Logging Successful with the Given UserName");
				System.Threading.Thread.Sleep(800);
				//generate the second command with the expected response as 230
				col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Password",Enums.FTPResponses.UserLoggedIn);
				col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.PasswordCommand(Password));
					if(Execute(col))
					{
						System.Threading.Thread.Sleep(800);
						Debug.WriteLine("Logging Successful with the Given Password");
						return ValidateResponse();
						
					}
				else
				{					
					throw new System.Exception("Could not establish the FTP Connection");
				}

			}
			else
			{
				throw new System.Exception("Could not establish the FTP Connection");
			}
			
		}
		
		/// <summary>
		/// Gets the File in Binary format and writes it at the Target destination 
		/// </summary>
		/// <param name="FileName">Name of the file in the server</param>
		/// <param name="SourceFolder">Absolute path name of the location in the server</param>
		/// <param name="TargetFolder">Absolute path name of the target location in the host machine</param>
		/// <param name="FileSize">Size of the file in the server</param>
		/// <returns>BOOL</returns>
		public bool GetFile(string FileName,string SourceFolder,string TargetFolder,int FileSize)
		{
			bool isDone = false;
			//create the target file 
			System.IO.FileStream TargetFile;
				if(!System.IO.Directory.Exists(TargetFolder))
				{
					System.IO.Directory.CreateDirectory(TargetFolder);
				}
				TargetFile = new System.IO.FileStream(GetTargetPath(TargetFolder,FileName),System.IO.FileMode.Create);
			
			try
			{
			//change the working directory
				col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("ChangeWDir",Enums.FTPResponses.RequestedFileActionOK);
				col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.ChangeWorkingDirCommand(SourceFolder));
				Execute(col);
			
				if(ValidateResponse())
				{
					Debug.WriteLine("Working folder changed");
					//Set the Transfer mode to Binary
					col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Type",Enums.FTPResponses.CommandOK);
					col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.TransferTypeCommand("I"));
					Execute(col);
					//Get the reponse
					ValidateResponse();
					//Set to Passive Transferring Mode
					col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Passive",Enums.FTPResponses.PassiveModeEntered);
					col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.PassiveModeCommand());
					Execute(col);				
					if(ValidateResponse())
				{
					Debug.WriteLine("Passive Mode Entered");
					
					//Create a Socket to Get the File From the Server
					_dataSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork
						,System.Net.Sockets.SocketType.Stream,System.Net.Sockets.ProtocolType.Tcp);
					_dataSocket.Blocking = true;
					System.Net.IPEndPoint endPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(_ip),_dataport);
					try
					{
						//Initiate the Connection to the FTP Serevr
						_dataSocket.Connect(endPoint);
					}
					catch(System.Exception)
					{
						throw new System.Exception("Host Machine Not Available");
					}
					//Create the get file request command
					col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Get",Enums.FTPResponses.TransferComplete);
					col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.RetriveFileCommand(FileName));
					Execute(col);
					Debug.WriteLine("retr");		

					int Sentbytes=0,Targetbytes=0;
					byte[] blockoutgoing = new byte[256];

					//Set the current finlesize as reported by FTP
					_filesize = FileSize;
					//will not come out of the loop until the file size match is achieved

					do
					{
						//castomary packet size is of 256 bytes
						Sentbytes=_dataSocket.Receive(blockoutgoing,blockoutgoing.Length, System.Net.Sockets.SocketFlags.None);
						//stop when the server has closed the data connection
						if(Sentbytes <= 0)
						{
							break;
						}
						//add each block and update the target size 
						Targetbytes+=Sentbytes;
						//write the block in the target file
						TargetFile.Write(blockoutgoing,0,Sentbytes);
						//validate the filesize
						if(_filesize == Targetbytes)
						{
							break;
						}
				}
					while(true);
					//flush the stream
					TargetFile.Flush();
					//close the connection
					_dataSocket.Close();
					//validate the response 
					if(ValidateResponse())
					{
						isDone = true;
					}
					else
					{
						isDone = false;
					}
					
				}
			}
			}
			finally
			{
				TargetFile.Close();
			}
			
			return isDone;
		}
	

		
		public bool GetFile(string FileName,string TargetFolder)
		{
			bool isDone = false;
			//create the target file 
			System.IO.FileStream TargetFile;
			if(!System.IO.Directory.Exists(TargetFolder))
			{
				System.IO.Directory.CreateDirectory(TargetFolder);
			}
			TargetFile = new System.IO.FileStream(GetTargetPath(TargetFolder,FileName),System.IO.FileMode.Create);
			
			try
			{
				//Set the Transfer mode to Binary
				col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Type",Enums.FTPResponses.CommandOK);
				col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.TransferTypeCommand("I"));
				Execute(col);
				//Get the reponse
				ValidateResponse();
				//Set to Passive Transferring Mode
				col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Passive",Enums.FTPResponses.PassiveModeEntered);
				col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.PassiveModeCommand());
				Execute(col);				
				if(ValidateResponse())
				{
					Debug.WriteLine("Passive Mode Entered");
					
					//Create a Socket to Get the File From the Server
					_dataSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork
						,System.Net.Sockets.SocketType.Stream,System.Net.Sockets.ProtocolType.Tcp);
					_dataSocket.Blocking = true;
					System.Net.IPEndPoint endPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(_ip),_dataport);
					try
					{
						//Initiate the Connection to the FTP Serevr
						_dataSocket.Connect(endPoint);
					}
					catch(System.Exception)
					{
						throw new System.Exception("Host Machine Not Available");
					}
			        if(_dataSocket.Connected)
					{
						//set the receive timeout
						_dataSocket.ReceiveTimeout = 10*1000;
						//set the default ttl as 42
						_dataSocket.Ttl = 42;			
					}
					//Create the get file request command
					col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Get",Enums.FTPResponses.TransferComplete);
					col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.RetriveFileCommand(FileName));
					Execute(col);
					Debug.WriteLine("retr");		

					int Sentbytes=0,Targetbytes=0;
					byte[] blockoutgoing = new byte[256];

					//will not come out of the loop until the server stops sending data
				try
				{   
					do
					{
						//castomary packet size is of 256 bytes
						Sentbytes=_dataSocket.Receive(blockoutgoing,blockoutgoing.Length, System.Net.Sockets.SocketFlags.None);
						//add each block and update the target size 
						Targetbytes+=Sentbytes;
						//write the block in the target file
						TargetFile.Write(blockoutgoing,0,Sentbytes);
						

					}
					while(Sentbytes>0);
					}
				catch(Exception)
					{
						throw new Exception("Failed to get the "+FileName+ " from the device");
					}
								
					//flush the stream
					TargetFile.Flush();
					//close the connection
					_dataSocket.Close();
					//validate the response 
					if(ValidateResponse())
					{
						isDone = true;
					}
					else
					{
						isDone = false;
					}
					
				}
			}
			finally
			{
				TargetFile.Close();
			}
			
			return isDone;
		}
	


		public bool GetFile(string FileName,string TargetFolder,int FileSize)
		{
			bool isDone = false;
			//create the target file 
			System.IO.FileStream TargetFile;
			if(!System.IO.Directory.Exists(TargetFolder))
			{
				System.IO.Directory.CreateDirectory(TargetFolder);
			}
			TargetFile = new System.IO.FileStream(GetTargetPath(TargetFolder,FileName),System.IO.FileMode.Create);
			
			try
			{
				//Set the Transfer mode to Binary
				col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Type",Enums.FTPResponses.CommandOK);
				col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.TransferTypeCommand("I"));
				Execute(col);
				//Get the reponse
				ValidateResponse();
				//Set to Passive Transferring Mode
				col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Passive",Enums.FTPResponses.PassiveModeEntered);
				col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.PassiveModeCommand());
				Execute(col);				
				if(ValidateResponse())
				{
					Debug.WriteLine("Passive Mode Entered");
					
					//Create a Socket to Get the File From the Server
					_dataSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork
						,System.Net.Sockets.SocketType.Stream,System.Net.Sockets.ProtocolType.Tcp);
					_dataSocket.Blocking = true;
					System.Net.IPEndPoint endPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(_ip),_dataport);
					try
					{
						//Initiate the Connection to the FTP Serevr
						_dataSocket.Connect(endPoint);
					}
					catch(System.Exception)
					{
						throw new System.Exception("Host Machine Not Available");
					}
					//Create the get file request command
					col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Get",Enums.FTPResponses.TransferComplete);
					col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.RetriveFileCommand(FileName));
					Execute(col);
					Debug.WriteLine("retr");		

					int Sentbytes=0,Targetbytes=0;
					byte[] blockoutgoing = new byte[256];

					//Set the current finlesize as reported by FTP
					_filesize = FileSize;
					//will not come out of the loop until the file size match is achieved

					do
					{
						//castomary packet size is of 256 bytes
						Sentbytes=_dataSocket.Receive(blockoutgoing,blockoutgoing.Length, System.Net.Sockets.SocketFlags.None);
						//stop when the server has closed the data connection
						if(Sentbytes <= 0)
						{
							break;
						}
						//add each block and update the target size 
						Targetbytes+=Sentbytes;
						//write the block in the target file
						TargetFile.Write(blockoutgoing,0,Sentbytes);
						//validate the filesize
						if(_filesize == Targetbytes)
						{
							break;
						}
				}
					while(true);
					//flush the stream
					TargetFile.Flush();
					//close the connection
					_dataSocket.Close();
					//validate the response 
					if(ValidateResponse())
					{
						isDone = true;
					}
					else
					{
						isDone = false;
					}
					
				}
			}
			finally
			{
				TargetFile.Close();
			}
			
			return isDone;
		}
		/// <summary>
		/// Transfer the file from the host to login machine 
		/// </summary>
		/// <param name="FileName">Name of the file to be transferred</param>
		/// <param name="SourceFolder">Source locaton which contains the file </param>
		/// <param name="TargetFolder">Target Destination</param>
		/// <returns></returns>
		public bool PutFile(string FileName,string SourceFolder,string TargetFolder)
		{
			bool isDone=false;
			//Create the file steram for the previously created file
			System.IO.FileStream SourceFile = new System.IO.FileStream(SourceFolder+'\\'+FileName,System.IO.FileMode.Open);
			
			try
			{
					//change the working director in the FTP Server
					col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("ChangeWDir",Enums.FTPResponses.RequestedFileActionOK);
					//set the target folder 
					col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.ChangeWorkingDirCommand(TargetFolder));
					Execute(col);
				
					if(ValidateResponse())
					{
					//set the Transfer mode to Binary
						col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Type",Enums.FTPResponses.CommandOK);
						col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.TransferTypeCommand("I"));
						Execute(col);
						//validate the command execution
						ValidateResponse();
						//Establish connction to the Data Socket in the FTP Server by enebling the PASV
						col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Passive",Enums.FTPResponses.PassiveModeEntered);
						col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.PassiveModeCommand());
						Execute(col);				
					if(ValidateResponse())
					{	
					//create the transferring socket for the data transfer
							_dataSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork
					,System.Net.Sockets.SocketType.Stream,System.Net.Sockets.ProtocolType.Tcp);
					//set the host and the endpoint 
			System.Net.IPEndPoint endPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(_ip),_dataport);
					
							try
							{
								//connect to the connection
								_dataSocket.Connect(endPoint);
							}
							catch(System.Exception)
							{
								throw new System.Exception("Host Machine Not available");
							}
							//start the put command
							col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("PutFile",Enums.FTPResponses.TransferComplete);
							col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.StoreFileCommand(FileName));
							Execute(col);							
							int Sentbytes;
							//Create a 512 buffer
							byte[] blockoutgoing = new byte[512];
							string out_str;
							//traverse through the file and clip it to blocks of  512
							do
							{
								Sentbytes =SourceFile.Read(blockoutgoing,0,blockoutgoing.Length) ;
								out_str=System.Text.Encoding.ASCII.GetString(blockoutgoing,0,Sentbytes);
								
								if(Sentbytes <= 0)
								{
									break;
								}
								//write the file content to the data transfer socket
								
						       _dataSocket.Send(blockoutgoing,Sentbytes, System.Net.Sockets.SocketFlags.None);
								if(Sentbytes <= 0)
								{
									break;
								}
							}
							//run the loop untill the end of file marker is encountered
							while(Sentbytes > 0);
							//close the data connection
							_dataSocket.Close();
					}
					//now validate the response and the success message
						if(ValidateResponse())
						{
							isDone = true;
						}
						else
						{
							isDone = false;
						}
		
					
				}
			}
			finally
			{
				SourceFile.Close();
			}
			return isDone;

		}


		/// <summary>
		/// Get the File list from the FTP Server 
		/// Return a valid collection on success , null on failure
		/// </summary>
		/// <returns></returns>
		public ArrayList GetFileList(string SourceFolder)
		{
			//change the working directory
			col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("ChangeWDir",Enums.FTPResponses.RequestedFileActionOK);
			col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.ChangeWorkingDirCommand(SourceFolder));
			Execute(col);
			FTPFileList fileList = new FTPFileList();
			if(ValidateResponse())
			{
				
				//set the Transfer mode to Binary
				col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("TypeAndPassive",Enums.FTPResponses.PassiveModeEntered);
				col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.TransferTypeCommand("I"));
				//Set to Passive Transferring Mode
				col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.PassiveModeCommand());
				Execute(col);				
				if(ValidateResponse())
				{
					//create the data connection for the passive transfer
					_dataSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork
						,System.Net.Sockets.SocketType.Stream,System.Net.Sockets.ProtocolType.Tcp);
					//set the host address as well as the dataport value
					System.Net.IPEndPoint endPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(_ip),_dataport);
					
					try
					{
						//connect to the datasocket
						_dataSocket.Connect(endPoint);
					}
					catch(System.Exception)
					{
						throw new System.Exception("Host Machine Not Available");
					}
					//get the file list 
					col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("File List",Enums.FTPResponses.TransferComplete);
					col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.FileListCommand());
				  Execute(col);


					int byte_count=0;
					byte[] blockoutgoing = new byte[512];
					//string to receive the file list
					string incoming_str=string.Empty;
					//read the inbund stream and traverse it to blocks of 512 bytes
					do
					{
						//receive the incoming stream from the server 
						byte_count=_dataSocket.Receive(blockoutgoing,blockoutgoing.Length, System.Net.Sockets.SocketFlags.None);
						//add the data to the sring object
						incoming_str +=System.Text.Encoding.ASCII.GetString(blockoutgoing,0,byte_count);
						//breaok if all data us transferred
						if(byte_count<=0)
						{
							break;
						}
					}
					//continue the loop while data is still being received
					while(byte_count>0);
					//close the data connection
					_dataSocket.Close();
					//iterate through the string to get a file name list
					try
					{
						
						_listing = incoming_str.Trim();
						string[] filelist = System.Text.RegularExpressions.Regex.Split(
							_listing,"\n",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
						//parsing out the prompt from the output
						foreach (string value in filelist)
						{
							FTPFile file = new FTPFile();
							string filevalue = value.Trim();
		
							if(filevalue.EndsWith(".zip") )
							{
								
							int FileNameEnd=filevalue.LastIndexOf(" ");
							string Name = filevalue.Substring(FileNameEnd).Trim();
							file.Name=Name;
							filevalue=filevalue.Substring(0,FileNameEnd).Trim();
							int FileSizeEnd  = filevalue.IndexOf(" ");
							string size = filevalue.Substring(0,FileSizeEnd).Trim();
							if(size!=string.Empty)
								file.Size =int.Parse(size);
							else
								file.Size = 0;
							filevalue=filevalue.Substring(FileSizeEnd).Trim();
							file.TimeStamp=filevalue;
							string TimeStamp = filevalue;
						
							fileList.AddFTPFile(file);
							}
						}
					}
					catch (Exception ex)
					{
						throw new System.Exception(ex.Message);
					}
				}
			}
			return fileList.FTPFileCollection; 			
		}

		public ArrayList GetFileList()
		{
			FTPFileList fileList = new FTPFileList();
			
				
				//set the Transfer mode to Binary
				col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("TypeAndPassive",Enums.FTPResponses.PassiveModeEntered);
				col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.TransferTypeCommand("I"));
				//Set to Passive Transferring Mode
				col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.PassiveModeCommand());
				Execute(col);				
				if(ValidateResponse())
				{
					//create the data connection for the passive transfer
					_dataSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork
						,System.Net.Sockets.SocketType.Stream,System.Net.Sockets.ProtocolType.Tcp);
					//set the host address as well as the dataport value
					System.Net.IPEndPoint endPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(_ip),_dataport);
					
					try
					{
						//connect to the datasocket
						_dataSocket.Connect(endPoint);
					}
					catch(System.Exception)
					{
						throw new System.Exception("Host Machine Not Available");
					}
					//get the file list 
					col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("File List",Enums.FTPResponses.TransferComplete);
					col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.FileListCommand());
					Execute(col);


					int byte_count=0;
					byte[] blockoutgoing = new byte[512];
					//string to receive the file list
					string incoming_str=string.Empty;
					//read the inbund stream and traverse it to blocks of 512 bytes
					do
					{
						//receive the incoming stream from the server 
						byte_count=_dataSocket.Receive(blockoutgoing,blockoutgoing.Length, System.Net.Sockets.SocketFlags.None);
						//add the data to the sring object
						incoming_str +=System.Text.Encoding.ASCII.GetString(blockoutgoing,0,byte_count);
						//breaok if all data us transferred
						if(byte_count<=0)
						{
							break;
						}
					}
						//continue the loop while data is still being received
					while(byte_count>0);
					//close the data connection
					_dataSocket.Close();
					//iterate through the string to get a file name list
					try
					{
						
						_listing = incoming_str.Trim();
						string[] filelist = System.Text.RegularExpressions.Regex.Split(
							_listing,"\n",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
						//parsing out the prompt from the output
						foreach (string value in filelist)
						{
							FTPFile file = new FTPFile();
							string filevalue = value.Trim();
					
							if(filevalue.EndsWith(".zip") )
							{
								
								int FileNameEnd=filevalue.LastIndexOf(" ");
								string Name = filevalue.Substring(FileNameEnd).Trim();
								file.Name=Name;
								filevalue=filevalue.Substring(0,FileNameEnd).Trim();
								int FileSizeEnd  = filevalue.IndexOf(" ");
								string size = filevalue.Substring(0,FileSizeEnd).Trim();
								if(size!=string.Empty)
									file.Size =int.Parse(size);
								else
									file.Size = 0;
								filevalue=filevalue.Substring(FileSizeEnd).Trim();
								file.TimeStamp=filevalue;
								string TimeStamp = filevalue;
								
								fileList.AddFTPFile(file);
							}
						}
					}
					catch (Exception ex)
					{
						throw new System.Exception(ex.Message);
					}
				}
		
			return fileList.FTPFileCollection; 			
		}
		/// <summary>
		/// Builds the local path of a file and makes sure it lies inside the target folder
		/// </summary>
		private static string GetTargetPath(string TargetFolder,string FileName)
		{
			string path = TargetFolder +'\\'+FileName;
			string baseFolder = System.IO.Path.GetFullPath(TargetFolder);
			if(!baseFolder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
			{
				baseFolder += System.IO.Path.DirectorySeparatorChar;
			}
			string fullPath = System.IO.Path.GetFullPath(path);
			if(!fullPath.StartsWith(baseFolder,StringComparison.OrdinalIgnoreCase) || fullPath.Length <= baseFolder.Length)
			{
				throw new System.Exception("Invalid file name "+FileName);
			}
			return path;
		}

		/// <summary>
		/// Changes the working folder in the FTP Server
		/// </summary>
		/// <param name="TargetFolder">Folder in the server</param>
		/// <returns>true when the server accepted the folder</returns>
		public bool ChangeWorkDir(string TargetFolder)
		{
			col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("ChangeWDir",Enums.FTPResponses.RequestedFileActionOK);
			col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.ChangeWorkingDirCommand(TargetFolder));
			Execute(col);
			return ValidateResponse();
		}

		/// <summary>
		/// Gets every entry of the given folder (not only the zip files) as FTPFile
		/// </summary>
		public ArrayList GetDirFileList(string SourceFolder)
		{
			return GetDirFileList(SourceFolder,false);
		}

		/// <summary>
		/// Gets every entry of the given folder as FTPFile; an empty list when the folder cannot be entered.
		/// The IED lists "size timestamp name"; a soft IED runs on a PC FTP server that lists in the
		/// "mode links owner group size month day time name" form.
		/// </summary>
		public ArrayList GetDirFileList(string SourceFolder,bool IsSoftIED)
		{
			FTPFileList fileList = new FTPFileList();
			if(!ChangeWorkDir(SourceFolder))
			{
				return fileList.FTPFileCollection;
			}
			//set the Transfer mode to Binary and enter the Passive mode
			col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("TypeAndPassive",Enums.FTPResponses.PassiveModeEntered);
			col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.TransferTypeCommand("I"));
			col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.PassiveModeCommand());
			Execute(col);
			if(!ValidateResponse())
			{
				return fileList.FTPFileCollection;
			}
			_dataSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork
				,System.Net.Sockets.SocketType.Stream,System.Net.Sockets.ProtocolType.Tcp);
			System.Net.IPEndPoint endPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(_ip),_dataport);
			try
			{
				_dataSocket.Connect(endPoint);
			}
			catch(System.Exception)
			{
				throw new System.Exception("Host Machine Not Available");
			}
			col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("File List",Enums.FTPResponses.TransferComplete);
			col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.FileListCommand());
			Execute(col);
			int byte_count=0;
			byte[] blockoutgoing = new byte[512];
			System.IO.MemoryStream incoming = new System.IO.MemoryStream();
			do
			{
				byte_count=_dataSocket.Receive(blockoutgoing,blockoutgoing.Length, System.Net.Sockets.SocketFlags.None);
				incoming.Write(blockoutgoing,0,byte_count);
			}
			while(byte_count>0);
			_dataSocket.Close();
			ValidateResponse();
			string[] filelist = System.Text.Encoding.ASCII.GetString(incoming.ToArray()).Split('\n');
			foreach (string value in filelist)
			{
				string filevalue = value.Trim();
				if(filevalue == string.Empty)
				{
					continue;
				}
				string[] parts = filevalue.Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);
				FTPFile file = new FTPFile();
				int sizeIndex = 0;
				int nameIndex = parts.Length-1;
				int size;
				if(IsSoftIED && parts.Length >= 9)
				{
					sizeIndex = 4;
					nameIndex = 8;
				}
				file.Name = string.Join(" ",parts,nameIndex,parts.Length-nameIndex);
				if(int.TryParse(parts[sizeIndex],out size))
				{
					file.Size = size;
				}
				file.TimeStamp = string.Join(" ",parts,sizeIndex+1,Math.Max(0,nameIndex-sizeIndex-1));
				fileList.AddFTPFile(file);
			}
			return fileList.FTPFileCollection;
		}

		#region Response Helper Functions
		
		/// <summary>
		/// Validates the server response against expected response
		/// </summary>
		/// <returns></returns>
		public bool ValidateResponse()
		{
			bool isOk = false;
			//Check the response
			CheckResponse();
			//Validate wether the current and expected response are same 
			if(CurrentResponse == _expectedResponse)
			{
				isOk = true ;
			}
			return isOk;
		}
		
		/// <summary>
		/// Gets the size of the transferalbe file from the response
		/// </summary>
		/// <param name="response">Valid Reponse from the FTP</param>
		/// <returns></returns>
		public int GetFileSize(string response)
		{
			int fileSize = 0;
			if(CurrentResponse == Enums.FTPResponses.FileStatus)
			{
				if(response.Length > 3 )
				{
					int position = response.IndexOf("\r");
					position = position - 4;
					fileSize = int.Parse(response.Substring(4,position));
					//Set the File Size to page it across in the control
					_filesize = fileSize;
				}
			}
			return fileSize;
		}
		
		/// <summary>
		/// Sets the Data Port number from the response
		/// </summary>
		/// <param name="response">Reponse from the FTP Command</param>
		/// <returns></returns>
		public bool SetDataPort(string response)
		{	//store the return value
			bool responseOk = false;
			//Parse the response
			if(CurrentResponse == Enums.FTPResponses.PassiveModeEntered)
			{
				//Get the store passed from the response
				//such as "227 Entering Passive Mode (172,17,219,35,4,42)"
				_result = response;
				//Strip off the end of FTPCommand line terminator
				_result = _result.Replace(END_OF_FTPCOMMAND,string.Empty);
				//Get the string between the () brackets
				//Start Position
				int start,end,length;
				start = _result.IndexOf("(");
				//End Position
				end = _result.IndexOf(")");
				//get the length
				length = end - start ;
				//format the Response string
				string dataPort = _result.Substring(start+1,length-1);
				//separate the comma seperated values
				string[] port = dataPort.Split(',');
				int p1,p2;
				p1 = int.Parse(port[4]);
				p2 = int.Parse(port[5]);
				//store the value of the Dataport
				_dataport = (p1 * 256) + p2;
				responseOk = true;

			}
			return responseOk;
		}

		/// <summary>
		/// Set the Current Response
		/// </summary>
		/// <param name="Response"></param>
		public void SetCurrentResponse(string Response)
		{
			//split the response by newline
			string[] result = Response.Split('\n');
			//get the last complete response, or the text itself when it holds no newline
			string lastResponse  = result[Math.Max(result.Length-2, 0)];
			//initialize the _currentresponse tho 0
			int response = 0;
			//validate wether the response is greater than 3 characters
			if(lastResponse.Length > 3)
			{
				//parse the current response to int
				response = int.Parse(lastResponse.Substring(0,3));
			}
			//typecast the current response in to the current enum element
			_currentResponse = (Enums.FTPResponses)response;
		}
		
		/// <summary>
		/// Get the Current Response
		/// </summary>
		public Enums.FTPResponses CurrentResponse
		{
			get
			{
				return _currentResponse;
			}
		}
		
		/// <summary>
		/// Checks the Response For Valid Reponses
		/// </summary>
		public void CheckResponse()
		{
			//buffer to receive the byte stream
			byte[] blockoutgoing = new byte[512];
			//number of bytes received
			int intOut = 0;
			//string to convert the byte array to string
			string Response = string.Empty;
			//sets the value of the toime interval after which to raise time out error
			DateTime startTime = System.DateTime.Now.AddMilliseconds(TimeOut);
			try
			{
				do
				{  
					if(_controlSocket.Connected)
					{
						if(startTime >= System.DateTime.Now)
						{
							intOut = _controlSocket.Receive(blockoutgoing, blockoutgoing.Length,System.Net.Sockets.SocketFlags.None);
							Response += System.Text.Encoding.ASCII.GetString(blockoutgoing,0,intOut);
							Debug.WriteLine(Response.ToString());
						}
						else
						{
							throw new System.Exception("FTP Client Connection Time Out");
						}
				}
				}
				while(_controlSocket.Available > 0 ) ;
			}
			catch(System.Net.Sockets.SocketException)
			{
				throw new System.Exception("Could not establish FTP Communication");
			}
			
			if(Response == string.Empty)
			{
				m_count ++;
				if(m_count >= 4)
				{
					throw new System.Exception("Could not establish FTP Communication");
				}
				CheckResponse();
				Debug.WriteLine("Response is empty trial:"+m_count.ToString());
			}
			else
			{
				m_count =0;
				//set the current response
				SetCurrentResponse(Response);
				//set the data port number
				SetDataPort(Response);
				//if the current response and the expected response are not same check wether
				//the response is session limit error 552
				if(CurrentResponse != _expectedResponse)
				{
					if(CurrentResponse.ToString() == "SessionLimitReached")
					{
						throw new System.Exception("Could not establish FTP Communication");
					}
					Debug.WriteLine(m_responseCount + ":For these many counts response is empty"+CurrentResponse.ToString());
					m_responseCount ++;
					if(m_responseCount < 4)
					{
						CheckResponse();
					}
				}
				else
				{
					m_responseCount = 0;
					Debug.WriteLine(CurrentResponse.ToString());
				}
			}
		}
		#endregion

		public bool DeleteFiles(string FileName,string SourceFolder)
		{
			bool isDone = false;

			//change the working directory
			col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("ChangeWDir",Enums.FTPResponses.RequestedFileActionOK);
			col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.ChangeWorkingDirCommand(SourceFolder));
			Execute(col);
			
			if(ValidateResponse())
			{
				Debug.WriteLine("Working folder changed");
				//Set the Transfer mode to Binary
				col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Type",Enums.FTPResponses.CommandOK);
				col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.TransferTypeCommand("I"));
				Execute(col);
				//Get the reponse
				ValidateResponse();
				//Set to Passive Transferring Mode
				col = new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Passive",Enums.FTPResponses.PassiveModeEntered);
				col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.PassiveModeCommand());
				Execute(col);				
				if(ValidateResponse())
				{
					Debug.WriteLine("Passive Mode Entered");
					//Create the delete file request command
					col= new DRAVEVIO.PCM.CP.Common.FTPClient.Collections.CommandCollection("Delete",Enums.FTPResponses.RequestedFileActionOK);
					col.AddFTPCommand(new DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands.DeleteCommand(FileName));
					Execute(col);
					if(ValidateResponse())
					{
						isDone = true;
					}
				}
			}
			return isDone;
		}

		}
}
