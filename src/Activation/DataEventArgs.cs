/*
 * Event arguments carrying a byte array and a Handled flag, initially false.
 */
namespace Activation{
	
using System;

internal class DataEventArgs: System.EventArgs{
 internal byte[] payload;
 public byte[] Data{
  get{
   return this.payload;
  }
  set{
   this.payload=value;
  }
 }
 internal bool handledFlag=false;
 public bool Handled{
  get{
   return this.handledFlag;
  }
  set{
   this.handledFlag=value;
  }
 }
 /// <summary>
 /// Keeps the passed array reference without copying.
 /// </summary>
 internal DataEventArgs(byte[] payload){
  this.payload=payload;
 }
}

}
