/*
 * Reads length-prefixed messages from a connected socket, raising an event for each complete body
 * and one disconnect notification. StartReceiving begins a loop in which each read's callback
 * appends the bytes to a pending list and then issues the next read. Between those steps, a
 * two-state parser takes a 5-byte header whose last four bytes give the body length, then that
 * many body bytes. Close is shared by the end-of-stream path, the failure path and Dispose, and
 * its flag stops further callbacks. Attach handlers before StartReceiving, since a message can be
 * raised as soon as the first read completes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Diagnostics;

namespace App.Midi
{
    public class DisconnectedEventArgs:System.EventArgs
    {
        private SocketConnection _connection;
        public DisconnectedEventArgs(SocketConnection connection)
        {
            _connection=connection;    
        }
        public SocketConnection Connection{
            get{
                return _connection;
            }
        }
    }

    public class DataReceivedEventArgs:System.EventArgs
    {
        private SocketConnection _connection;
        /// <summary>
        /// The body of one message without its 5-byte header, so the type byte is not included.
        /// </summary>
        private byte[] _data;
        public DataReceivedEventArgs(SocketConnection connection,byte[] data)
        {
            _connection=connection;
            _data=data;
        }
        public SocketConnection Connection{
            get{
                return _connection;
            }
        }
        public byte[] Data{
            get{
                return _data;
            }
        }
    }
    // Handles an active connection over a socket.
    public class SocketConnection : System.IDisposable
    {
        /// <summary>
        /// Which part of a frame the parser waits for; it alternates Header, Body, Header for each
        /// message.
        /// </summary>
        private enum ReceiveState:int
        {
            Header=0,
            Body=1,
        };
        public event System.EventHandler<DisconnectedEventArgs> Disconnected;
        public event System.EventHandler<DataReceivedEventArgs> DataReceived;

        private System.Net.Sockets.Socket _socket;
        private System.Net.Sockets.NetworkStream _stream;
        private System.IO.BinaryReader _reader;
        private System.IO.BinaryWriter _writer;
        /// <summary>
        /// Volatile because Close sets it under a lock while OnReceived and Dispose read it without
        /// one, on other threads.
        /// </summary>
        private volatile bool _closed;
        //to parse Little-Endian data
        private bool _littleEndian;
        public SocketConnection(System.Net.Sockets.Socket socket,bool littleEndian=true)
        {
            Guard.ThrowIfNullOrEmpty(socket);
            _socket=socket;
            _stream=new System.Net.Sockets.NetworkStream(socket);
            _reader=new System.IO.BinaryReader(_stream);
            _writer=new System.IO.BinaryWriter(_stream);
            _littleEndian=littleEndian;
        }
        public System.Net.Sockets.Socket UnderlyingSocket{
            get{ return _socket;}
        }

        public System.IO.BinaryReader Reader
        {
            get { return _reader; }
        }

        public System.IO.BinaryWriter Writer
        {
            get { return _writer; }
        }

        public bool LittleEndian
        {
            get{ return _littleEndian; }
            // A change applies from the next header parsed, even while receiving.
            set{ _littleEndian=value; }
        }

        private ReceiveState _receiveState=ReceiveState.Header;
        private System.AsyncCallback _receiveCallback;
        private static readonly int ReceiveBufferSize=31457280;
        /// <summary>
        /// Reused for every read; whole headers or bodies are not formed here but in the pending
        /// list below.
        /// </summary>
        private byte[] _receiveBuffer=new byte[ReceiveBufferSize];
        private System.Collections.Generic.List<byte> _receivedData=new System.Collections.Generic.List<byte>();
        /// <summary>
        /// Set from each header and meaningful only while the state is Body.
        /// </summary>
        private int _bodyLength;
        private byte[] _header=new byte[5];
        private int _unprocessedCount=0;

        public void Close(){
            lock(this){
                if(!_closed){
                    // Setting the flag first makes repeat calls do nothing; Disconnected is raised
                    // inside the lock, so handlers run while it is held.
                    _closed=true;
                    try{
                        _reader.Close();
                        _writer.Close();
                        _stream.Close();
                        if(_socket.Connected)
                            _socket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                        _socket.Close();
                    }finally{
                        // Runs even if closing a stream or the socket throws, so Disconnected is
                        // still raised once before that exception leaves Close.
                        _receiveCallback=null;
                        _closed=true;
                        OnDisconnected(new DisconnectedEventArgs(this));
                    }
                }
            }
        }
        public void Dispose(){
            // Close re-checks the flag under its lock, so racing calls still close only once.
            if(!_closed)
                Close();
        }

        public void StartReceiving(){
            // Must be set before the first read because every later BeginReceive reuses it.
            _receiveCallback=new System.AsyncCallback(OnReceived);
            BeginReceive();
        }
        private void BeginReceive(){
            System.Array.Clear(_receiveBuffer,0,_receiveBuffer.Length);
            _socket.BeginReceive(_receiveBuffer,0,_receiveBuffer.Length,System.Net.Sockets.SocketFlags.None,_receiveCallback,null);
        }
        private void OnReceived(System.IAsyncResult asyncResult){
            if(_closed)
                return;
            try{
                // A return of 0 means the peer closed its side; the else branch treats it as a
                // disconnect.
                int received=_socket.EndReceive(asyncResult);
                if(received > 0){
                 _unprocessedCount=received;
                 _receivedData.AddRange(new ArraySlice<byte>(_receiveBuffer,0,received));
                 // Example: one read of 8 bytes, header [t,3,0,0,0] plus 3 body bytes, is parsed
                 // as a header leaving 3 bytes; 3 >= 3 raises the body, then 0 < 5 ends the loop.
                 while(_receivedData.Count >= (_receiveState==ReceiveState.Header ? 5 : _bodyLength)){ //a whole header or body is waiting
                  switch(_receiveState){
                  case ReceiveState.Header:
                      if(_receivedData.Count < 5)
                       continue;
                      _receivedData.CopyTo(0,_header,0,5);
                      // Example: big-endian wire [t,0,0,0,5] on a little-endian host becomes
                      // [t,5,0,0,0], so ToInt32 gives 5.
                      if(System.BitConverter.IsLittleEndian != _littleEndian)
                       System.Array.Reverse(_header,1,4); //the length only, after the type byte
                      _bodyLength=System.BitConverter.ToInt32(_header,1);
                      // Zero or negative lengths are refused; if this throws, the catch below
                      // closes the connection.
                      Guard.ThrowIfFalse(_bodyLength > 0);
                      _receiveState=ReceiveState.Body;
                      // The list then starts at the body, which the Body case copies from index 0.
                      _receivedData.RemoveRange(0,5);
                      _unprocessedCount-=5;
                      break;
                  case ReceiveState.Body:
                      if(_receivedData.Count >= _bodyLength){
                       byte[] result=new byte[_bodyLength];
                       _receivedData.CopyTo(0,result,0,_bodyLength);
                       OnDataReceived(new DataReceivedEventArgs(this,result));
                       // Several frames arriving in one read are handled by further passes of the
                       // loop.
                       _receiveState=ReceiveState.Header;
                       _receivedData.RemoveRange(0,_bodyLength);
                      }
                      _unprocessedCount=0;
                      break;
                  }
                 }
                 // Issued only after whole frames are drained, so a partial frame waits for more
                 // bytes and only one read is pending at a time.
                 BeginReceive(); //recursive call
                }else{
                 // An incomplete frame is discarded on disconnect.
                 _receivedData.Clear();
                 Close(); //disconnected
                }
            }catch(System.Exception){
              // Any failure ends the connection instead of leaving the loop silently stopped.
              Close();
            }
        }

        private void OnDataReceived(DataReceivedEventArgs args){
            // Raised on the thread completing the read; each body is a new array, so handlers may
            // keep it.
            if(DataReceived!=null)
                DataReceived(this,args);
        }
        private void OnDisconnected(DisconnectedEventArgs args){
            if(Disconnected!=null)
                Disconnected(this,args);     
        }

    }
}
