/*
 * Simulates DNP3 outstation devices inside the main form. Link-layer frames from a master are
 * answered by processMasterMessage, which dispatches on the data link function. A one-second tick
 * counts down restart, time-sync, keep-alive and unsolicited retry timers, flips simulated point
 * values into event queues and builds unsolicited responses. A user data request that arrives
 * before the outstation has sent its own reset link is stored by SaveDeferredReadInformation, then
 * replayed through processMasterMessage by processDeferredRead when the master's ACK arrives or an
 * unsolicited retry fires. Per-device state is shared in OutstationDevice and per-point state in
 * PointInfo; the remaining methods handle the configuration dialogs, grid layout, subset options
 * and the adapter list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Timers;
using System.Management;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security;

namespace DNPStack
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stores everything processMasterMessage needs to answer the request later in the device's
		/// deferred slots. The device's DeferredReadApplicationMessage buffer must hold at least
		/// ApplicationLength bytes, or BlockCopy throws. The flag is set last, after the data it
		/// guards is in place.
		/// </summary>
		private void SaveDeferredReadInformation(int deviceIndex, ref MsgReturn_t mr)
		{
			OutstationDevice[deviceIndex].DeferredReadAppFunction = mr.AppFunction;
			OutstationDevice[deviceIndex].DeferredReadApplicationHeader = mr.ApplicationHeader;
			OutstationDevice[deviceIndex].DeferredReadDestination = mr.Destination;
			OutstationDevice[deviceIndex].DeferredReadSource = mr.Source;
			OutstationDevice[deviceIndex].DeferredReadApplicationLength = mr.ApplicationLength;
			System.Buffer.BlockCopy(mr.ApplicationMessage, 0, OutstationDevice[deviceIndex].DeferredReadApplicationMessage, 0, mr.ApplicationLength);
			OutstationDevice[deviceIndex].GotADeferredReadRequest = true;
		}

		/// <summary>
		/// ORs an internal-indication value into the IIN octets of a response, which follow the
		/// control and function octets. A value above 0xff goes into the second octet after a right
		/// shift by 8. For example, 0x0100 becomes Msg[3] |= 0x01, and 0x0080 becomes Msg[2] |=
		/// 0x80.
		/// </summary>
		private void AdjustInternalIndications(ref byte[] Msg, ApplicationIIN IIN)
		{
			int Index;
			int tmpVal;

			Index = 2;
			tmpVal = (int)IIN;
			if (tmpVal > 0xff)
			{
				Index++;
				tmpVal >>= 8;
			}
			Msg[Index] |= (byte)tmpVal;
		}


		/// <summary>
		/// Rebuilds a master message from the saved deferred fields and feeds it back through
		/// processMasterMessage. DLFunction is set to TRANSMIT + USERDATA so it passes the
		/// direction check and takes the USERDATA branch. SentResetLink was set when the request
		/// was saved, so unless that flag has since been cleared, the replay reaches
		/// RequestUserData instead of being deferred again.
		/// </summary>
		private void processDeferredRead(int DevIndex)
		{
			MsgReturn_t mr;

			mr = new MsgReturn_t();
			mr.ApplicationMessage = new byte[(int)ApplicationFragments_enum.MaxSize];
			// Called while the unsolicited-wait flag is still set; the flag is cleared right
			// after, so the deferred read is answered with no unsolicited response treated as
			// outstanding.
			ReturnUnconfirmedEvents(DevIndex);
			OutstationDevice[DevIndex].WaitingForApplicationConfirmForUnsolicitedEvents = false;
			// Cleared before the replay, so if the replay is deferred again,
			// SaveDeferredReadInformation sets the flag back to true.
			OutstationDevice[DevIndex].GotADeferredReadRequest = false;
			// The replay is always treated as directed to this device, never as a broadcast.
			mr.IsToBroadcastAddress = false;
			mr.ApplicationHeader = OutstationDevice[DevIndex].DeferredReadApplicationHeader;
			mr.AppFunction = OutstationDevice[DevIndex].DeferredReadAppFunction;
			mr.Destination = OutstationDevice[DevIndex].DeferredReadDestination;
			mr.Source = OutstationDevice[DevIndex].DeferredReadSource;
			mr.DLFunction = TRANSMIT + USERDATA;
			mr.ApplicationLength = OutstationDevice[DevIndex].DeferredReadApplicationLength;
			System.Buffer.BlockCopy(OutstationDevice[DevIndex].DeferredReadApplicationMessage, 0, mr.ApplicationMessage, 0, mr.ApplicationLength);

			processMasterMessage(ref mr);
		}


		/// <summary>
		/// Runs once per second. It first handles per-device timers, then unsolicited retries (only
		/// when the transmit queue is empty), then simulated point changes and unsolicited
		/// responses, both gated by OKToProcessEvents.
		/// </summary>
		public void OutstationSimulationOneSecondTimer()
		{
			int Index;
			int Tint;
			int valA = 0, valB = 0;

			for (Index = 0; Index < DeviceCount; Index++)
			{
				// While a cold restart is counting down, the device skips its time-sync and
				// keep-alive handling. For example, a countdown of 3 skips on the first two ticks;
				// on the third it reaches 0, sets Restart and TimeSync, and falls through to the
				// other timers in that same tick.
				if (OutstationDevice[Index].ColdRestartCountdown > 0)
				{
					Tint = --OutstationDevice[Index].ColdRestartCountdown;
					if (0 < Tint)
					{
						continue;
					}
					OutstationDevice[Index].Restart = OutstationDevice[Index].TimeSync = true;
				}

				// Requests a time sync once, when the countdown reaches 0; nothing here reloads
				// it.
				if (OutstationDevice[Index].TimeSyncCountdown > 0)
				{
					Tint = --OutstationDevice[Index].TimeSyncCountdown;
					if (Tint == 0)
					{
						OutstationDevice[Index].TimeSync = true;
					}
				}

				// processMasterMessage reloads this timer on every frame addressed to the device,
				// so it only expires after a quiet period. On expiry it reloads from the text box
				// and sends Request Link Status to the master when acting as an outstation
				// endpoint or listening actively. If the text reads 0, the reload leaves the timer
				// stopped.
				if (OutstationDevice[Index].KeepAliveTimer > 0)
				{
					Tint = --OutstationDevice[Index].KeepAliveTimer;
					if (Tint <= 0)
					{
						OutstationDevice[Index].KeepAliveTimer = ConvertTextToInt32(KeepAliveTimer.Text);
						if ((dnp.operationalMode == onlineMode.DualEndpointAsOutstation_Mode) || (ConnectionListeningMode == ConnectionListeningState.Active))
						{
							dnp.CreateDNPHeader(TransmitMessageIndex.User, (byte)DataLinkFunctionCodes.PRM1_Request_Link_Status, (short)OutstationDevice[Index].address, masterDestination);
							dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), MessageOrigination_e.Unknown);
						}
					}
				}
			}

			// The confirm timeout only runs while no frames are waiting to go out, so queued
			// traffic does not eat into the master's time to confirm.
			if (dnp.TransmitQueueEmpty())
			{
				for (Index = 0; Index < DeviceCount; Index++)
				{
					if (OutstationDevice[Index].UnsolicitedCountdown > 0)
					{
						Tint = --OutstationDevice[Index].UnsolicitedCountdown;
						if (Tint == 0)
						{
							WriteToCommView("\nNo Application Confirm for unsolicited message\n");
							// Retries use the normal timeout and increment the count until the
							// count reaches the degraded limit; after that the count stops growing
							// and each later retry waits the degraded timeout. For example, with a
							// limit of 3, the first three retries are on the normal timeout and
							// the rest on the degraded one.
							if (OutstationDevice[Index].UnsolicitedRetryCount >= (int)OutstationDeviceEquates.UnsolicitedResponseDegradedLimit)
							{
								OutstationDevice[Index].UnsolicitedCountdown = (int)OutstationDeviceEquates.UnsolicitedResponseDegradedTimeout;
							}
							else
							{
								OutstationDevice[Index].UnsolicitedRetryCount++;
								OutstationDevice[Index].UnsolicitedCountdown = (int)OutstationDeviceEquates.UnsolicitedResponseTimeout;
							}
							// After the startup ack, a pending deferred read is served first;
							// processDeferredRead clears the unsolicited-wait flag, so the
							// retransmit below only happens if that flag is still set. Before the
							// startup ack, the last unsolicited message is always resent.
							if (OutstationDevice[Index].UnsolicitedStartupAckReceived)
							{
								if (OutstationDevice[Index].GotADeferredReadRequest)
								{
									processDeferredRead(Index);
								}
								if (OutstationDevice[Index].WaitingForApplicationConfirmForUnsolicitedEvents)
								{
									// retransmit the unconfirmed unsolicited message
									dnp.CreateDNPHeader(TransmitMessageIndex.User, USERDATA, (short)OutstationDevice[Index].address, masterDestination);
									dnp.AddApplicationData(TransmitMessageIndex.User, ref OutstationDevice[Index].LastUnsolicitedMessage, OutstationDevice[Index].LastUnsolicitedMessageLength);
									dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), MessageOrigination_e.Unknown);
								}
							}
							else
							{
								// retransmit the unconfirmed unsolicited message
								dnp.CreateDNPHeader(TransmitMessageIndex.User, USERDATA, (short)OutstationDevice[Index].address, masterDestination);
								dnp.AddApplicationData(TransmitMessageIndex.User, ref OutstationDevice[Index].LastUnsolicitedMessage, OutstationDevice[Index].LastUnsolicitedMessageLength);
								dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), MessageOrigination_e.Unknown);
							}
						}
					}
				}
			}

			// The unsolicited pass below clears this flag. While it is false, the tick ends here,
			// skipping both point simulation and unsolicited building.
			if (!OKToProcessEvents)
			{
				return;
			}

			// check if any simulated events are ready
			for (Index = 0; Index < PointCount; Index++)
			{
				// Each point fires every InitialCountdown seconds, because it reloads its
				// countdown each time it reaches 0.
				if (PointInfo[Index].ActiveCountdown > 0)
				{
					Tint = --PointInfo[Index].ActiveCountdown;
					if (Tint == 0)
					{
						switch (PointInfo[Index].pointType)
						{
							// A counter adds valueB every period but only queues an event when it
							// has risen by at least CounterDeadband since the last event. For
							// example, with valueB 5 and deadband 12, running values 5, 10, 15
							// produce an event at 15, and the next event comes at 30. A
							// CounterDeadband of 0 produces no counter events at all.
							case OutstationSimulationPointTypes.OutSimCounter:
								// always go to valB for counters
								PointInfo[Index].ActiveCountdown = PointInfo[Index].InitialCountdown;
								PointInfo[Index].RunningValue += PointInfo[Index].valueB;
								if (CounterDeadband > 0)
								{
									if (PointInfo[Index].RunningValue - PointInfo[Index].LastValueSent >= CounterDeadband)
									{
										// send the event
										PointInfo[Index].LastValueSent = PointInfo[Index].RunningValue;
										AddEventToQueue(ref OutstationDevice[PointInfo[Index].OutstationDeviceIndex].RunningCounterEvents, Index, true, 11);
									}
								}
								break;
							// A binary point alternates between valueA and valueB each period and
							// queues an event only when the new value differs from the last one
							// sent. LastValueSentWasA toggles even when no event is queued.
							case OutstationSimulationPointTypes.OutSimBinary:
								PointInfo[Index].ActiveCountdown = PointInfo[Index].InitialCountdown;
								if (PointInfo[Index].LastValueSentWasA)
								{
									valA = PointInfo[Index].valueA;
									valB = PointInfo[Index].valueB;
									// send B, but only if it doesn't match last
									if (PointInfo[Index].LastValueSent != valB)
									{
										PointInfo[Index].LastValueSent = valB;
										AddEventToQueue(ref OutstationDevice[PointInfo[Index].OutstationDeviceIndex].BinaryEvents, Index, false, 7);
									}
									PointInfo[Index].LastValueSentWasA = false;
								}
								else
								{
									valA = PointInfo[Index].valueA;
									valB = PointInfo[Index].valueB;
									// send A, but only if it doesn't match last
									if (PointInfo[Index].LastValueSent != valA)
									{
										PointInfo[Index].LastValueSent = valA;
										AddEventToQueue(ref OutstationDevice[PointInfo[Index].OutstationDeviceIndex].BinaryEvents, Index, false, 8);
									}
									PointInfo[Index].LastValueSentWasA = true;
								}
								break;
							// Follows the same alternation and duplicate suppression as the
							// single-bit binary case, but uses the 2-bit event queue.
							case OutstationSimulationPointTypes.OutSim2BitBinary:
								PointInfo[Index].ActiveCountdown = PointInfo[Index].InitialCountdown;
								if (PointInfo[Index].LastValueSentWasA)
								{
									// send B, but only if it doesn't match last
									if (PointInfo[Index].LastValueSent != PointInfo[Index].valueB)
									{
										PointInfo[Index].LastValueSent = PointInfo[Index].valueB;
										AddEventToQueue(ref OutstationDevice[PointInfo[Index].OutstationDeviceIndex].Binary2BitEvents, Index, false, 9);
									}
									PointInfo[Index].LastValueSentWasA = false;
								}
								else
								{
									// send A, but only if it doesn't match last
									if (PointInfo[Index].LastValueSent != PointInfo[Index].valueA)
									{
										PointInfo[Index].LastValueSent = PointInfo[Index].valueA;
										AddEventToQueue(ref OutstationDevice[PointInfo[Index].OutstationDeviceIndex].Binary2BitEvents, Index, false, 10);
									}
									PointInfo[Index].LastValueSentWasA = true;
								}
								break;
							// Tint keeps the previous value, and the point switches to the other
							// of A and B, with its float value. An event is queued only when the
							// absolute integer difference reaches Deadband. For example, with
							// A=100, B=130 and Deadband 20, the change of 30 queues an event; with
							// Deadband 50 no event is queued, but LastValueSent still becomes 130.
							case OutstationSimulationPointTypes.OutSimAnalog:
								PointInfo[Index].ActiveCountdown = PointInfo[Index].InitialCountdown;
								Tint = PointInfo[Index].LastValueSent;
								if (PointInfo[Index].LastValueSentWasA)
								{
									PointInfo[Index].LastValueSent = PointInfo[Index].valueB;
									PointInfo[Index].lastFloatValueSent = PointInfo[Index].floatValueB;
									PointInfo[Index].LastValueSentWasA = false;
								}
								else
								{
									PointInfo[Index].LastValueSent = PointInfo[Index].valueA;
									PointInfo[Index].lastFloatValueSent = PointInfo[Index].floatValueA;
									PointInfo[Index].LastValueSentWasA = true;
								}
								if (Tint != PointInfo[Index].LastValueSent)
								{
									if (Tint > PointInfo[Index].LastValueSent)
									{
										Tint -= PointInfo[Index].LastValueSent;
									}
									else
									{
										Tint = PointInfo[Index].LastValueSent - Tint;
									}
									if (Tint >= PointInfo[Index].Deadband)
									{
										// send an analog event
										AddEventToQueue(ref OutstationDevice[PointInfo[Index].OutstationDeviceIndex].AnalogEvents, Index, true, 11);
									}
								}
								break;
						}
					}
				}
			}

			// doing unsolicited responses
			if (Unsolicited.Checked)
			{
				bool NeedToResponse;
				int MaxEvents = 170;

				OKToProcessEvents = false;
				for (Index = 0; Index < DeviceCount; Index++)
				{
					// A device is skipped while it is handling a solicited request or waiting for
					// either kind of application confirm, so it never has two responses
					// outstanding.
					if ((!OutstationDevice[Index].ProcessingSolicitedRequest) && (!OutstationDevice[Index].WaitingForApplicationConfirmForSolicitedEvents) && (!OutstationDevice[Index].WaitingForApplicationConfirmForUnsolicitedEvents))
					{
						NeedToResponse = false;

						// Resets the eight first/last point-index trackers to the sentinels 0xFFFF
						// and -1 before any events are inserted into this response.
						for (valA = 0; valA < 8; valA++)
						{
							OutstationDevice[Index].FirstDNPPointIndexThisResponse[valA] = 0xFFFF;
							OutstationDevice[Index].LastDNPPointIndexThisResponse[valA] = -1;
						}

						// Classes 1, 2 and 3 map to ClassEvents[0], [1] and [2]. The response
						// header is built once, for the first class that has events and is
						// enabled; later classes append to the same LastUnsolicitedMessage.
						if ((OutstationDevice[Index].ClassEvents[0] > 0) && (OutstationDevice[Index].UnsolicitedClass1Enabled))
						{
							if (!NeedToResponse)
							{
								NeedToResponse = true;
								buildUnsolicitedResponse(Index);
							}
							InsertClassEvents(Index, 1, MaxEvents, ref OutstationDevice[Index].LastUnsolicitedMessage, ref OutstationDevice[Index].LastUnsolicitedMessageLength);
						}
						if ((OutstationDevice[Index].ClassEvents[1] > 0) && (OutstationDevice[Index].UnsolicitedClass2Enabled))
						{
							if (!NeedToResponse)
							{
								NeedToResponse = true;
								buildUnsolicitedResponse(Index);
							}
							InsertClassEvents(Index, 2, MaxEvents, ref OutstationDevice[Index].LastUnsolicitedMessage, ref OutstationDevice[Index].LastUnsolicitedMessageLength);
						}
						if ((OutstationDevice[Index].ClassEvents[2] > 0) && (OutstationDevice[Index].UnsolicitedClass3Enabled))
						{
							if (!NeedToResponse)
							{
								NeedToResponse = true;
								buildUnsolicitedResponse(Index);
							}
							InsertClassEvents(Index, 3, MaxEvents, ref OutstationDevice[Index].LastUnsolicitedMessage, ref OutstationDevice[Index].LastUnsolicitedMessageLength);
						}

						// Called for every eligible device, whether or not a response is sent.
						NowItsOKToProcessEvents(Index);
						// On send, the device waits for a confirm with a fresh timeout and zero
						// retries. The bytes stay in LastUnsolicitedMessage, so the retry loop
						// above can resend them unchanged.
						if (NeedToResponse)
						{
							OutstationDevice[Index].WaitingForApplicationConfirmForUnsolicitedEvents = true;
							OutstationDevice[Index].UnsolicitedCountdown = (int)OutstationDeviceEquates.UnsolicitedResponseTimeout;
							OutstationDevice[Index].UnsolicitedRetryCount = 0;
							dnp.AddApplicationData(TransmitMessageIndex.User, ref OutstationDevice[Index].LastUnsolicitedMessage, OutstationDevice[Index].LastUnsolicitedMessageLength);
							dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), MessageOrigination_e.Unknown);
						}
					}
				}
			}
		}

		// data link control octets of the outstation's frames
		private const byte ACK = (byte)DataLinkFunctionCodes.PRM0_Ack;
		private const byte NACK = (byte)DataLinkFunctionCodes.PRM0_Nack;
		private const byte RESETLINK = (byte)DataLinkFunctionCodes.PRM1_ResetLink;
		private const byte TESTLINK = (byte)DataLinkFunctionCodes.PRM1_TestLink;
		private const byte CONFIRMED_USERDATA = (byte)DataLinkFunctionCodes.PRM1_Confirmed_User_Data;
		private const byte USERDATA = (byte)DataLinkFunctionCodes.PRM1_Unconfirmed_User_Data;
		/// <summary>
		/// The direction bit; processMasterMessage drops any frame without it, and
		/// processDeferredRead adds it to replayed requests.
		/// </summary>
		private const byte TRANSMIT = (byte)DataLinkControls.DIR;

		private int EverySoOften = (int)misc_parameters.OccasionalErrorFrequency;

		/// <summary>
		/// Asked anew for each transmitted frame, so the CRC error options decide per frame whether
		/// that frame goes out with a bad CRC.
		/// </summary>
		private bool determineCRCError()
		{
			return ForcedError(CRCErrorAlways, CRCErrorOnce, CRCErrorOccasionally, CRCErrorNever);
		}

		// the link layer leaves the outstation's confirmed user data without its ack when this forced error is chosen
		private void ProcessForcedConfirmAckErrors(bool FromOutstation)
		{
			// The flag is always false for frames not from the outstation, whatever the no-ack
			// options say.
			dnp.NoAckConfirmedUserDataFlag = FromOutstation && ForcedError(NoAckConfirmedUserDataAlways, NoAckConfirmedUserDataOnce, NoAckConfirmedUserDataOccasionally, NoAckConfirmedUserDataNever);
		}

		/// <summary>
		/// Handles one master frame: broadcasts are forwarded to every device, and a directed frame
		/// is matched to its device and answered according to its data link function.
		/// ProcessingSolicitedRequest is held true while a directed frame is handled, which blocks
		/// unsolicited responses from the timer.
		/// </summary>
		public void processMasterMessage(ref MsgReturn_t mr)
		{
			// Frames without the DIR bit are not from a master, so they are ignored.
			if(!dnp.AreSet(mr.DLFunction,TRANSMIT))
			{
				return;	//ignore this message
			}

			int Index;
			byte TestLinkReply;
			int specificFunction;

			// Broadcasts get no link-layer reply; confirmed user data is rewritten as unconfirmed
			// before being handed on. Only the listed application functions reach RequestUserData,
			// once per device not in cold restart, and the keep-alive timers are not reloaded.
			if (mr.IsToBroadcastAddress)
			{
				specificFunction = mr.DLFunction & (int)DataLinkControls.FunctionCodeAndPRM;
				switch (specificFunction)
				{
					case CONFIRMED_USERDATA:
					case USERDATA:
						if (specificFunction == CONFIRMED_USERDATA)
						{
							mr.DLFunction = USERDATA;
						}
						switch (mr.AppFunction)
						{
							case ApplicationFunction.Write:
							case ApplicationFunction.Freeze:
							case ApplicationFunction.Freeze_NR:
							case ApplicationFunction.Freeze_Clear:
							case ApplicationFunction.Freeze_Clear_NR:
							case ApplicationFunction.Record_Current_Time:
								for (Index = 0; Index < DeviceCount; Index++)
								{
									if (OutstationDevice[Index].ColdRestartCountdown <= 0)
									{
										RequestUserData(ref mr, Index);
									}
								}
								break;
							default:
								break;
						}
						break;
					default:
						break;
				}
				return;
			}

			// UDP frames are dropped unless one of the UDP transport options is selected.
			if ((mr.MessageOrigination == MessageOrigination_e.UDP) && (!UseJustUDP.Checked) && (!UseUDPandTCP.Checked))
			{
				return; // ignore UDP messages if we aren't using UDP
			}

			// Frames to an address that no simulated device has are dropped silently.
			Index = FindDeviceIndex(mr.Destination, false);
			if (Index < 0)
			{
				return;
			}

			// A device in cold restart answers nothing, not even link-layer frames.
			if (OutstationDevice[Index].ColdRestartCountdown > 0)
			{
				return;
			}
			OutstationDevice[Index].ProcessingSolicitedRequest = true;
			OutstationDevice[Index].KeepAliveTimer = ConvertTextToInt32(KeepAliveTimer.Text);

			specificFunction = mr.DLFunction & (int)DataLinkControls.FunctionCodeAndPRM;
			switch (specificFunction)
			{
				// Acks the reset and expects FCB set on the next frame, as DNP3 requires after a
				// link reset.
				case RESETLINK:
					dnp.CreateDNPHeader(TransmitMessageIndex.User, ACK, mr.Destination, mr.Source);
					dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
					
					OutstationDevice[Index].GotResetLink = true;
					OutstationDevice[Index].ExpectedFCB = (int)DataLinkControls.FCB;
					break;

				// ACKs only after a reset link and only when the frame's FCB matches the expected
				// value, then toggles the expected value. For example, after a reset a test link
				// with FCB set is ACKed; a second one with FCB still set is NACKed.
				case TESTLINK:
					if ((OutstationDevice[Index].GotResetLink) && (OutstationDevice[Index].ExpectedFCB == (mr.DLFunction & (int)DataLinkControls.FCB)))
					{
						TestLinkReply = ACK;
						OutstationDevice[Index].ExpectedFCB ^= (int)DataLinkControls.FCB;
					}
					else
					{
						TestLinkReply = NACK;
					}

					dnp.CreateDNPHeader(TransmitMessageIndex.User, TestLinkReply, mr.Destination, mr.Source);
					dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
					break;

				// Always answered with link status, whether or not a reset link was received.
				case (int)DataLinkFunctionCodes.PRM1_Request_Link_Status:
					dnp.CreateDNPHeader(TransmitMessageIndex.User, (byte)DataLinkFunctionCodes.PRM0_link_status, mr.Destination, mr.Source);
					dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
					break;

				// Without a prior reset link the frame is NACKed. With an FCB mismatch it is ACKed
				// but not processed, as a repeat of the previous frame.
				case CONFIRMED_USERDATA:
					if (OutstationDevice[Index].GotResetLink)
					{
						if (OutstationDevice[Index].ExpectedFCB == (mr.DLFunction & (int)DataLinkControls.FCB))
						{
							// In confirmed mode, the first matching frame gets a reset link
							// instead of an ACK. It is not processed and ExpectedFCB is left
							// unchanged, so a repeat of the same frame will still match.
							if ((ConfirmedUserData.Checked)&&(!OutstationDevice[Index].SentResetLink))
							{   // need to reset the sequence number before confirming so next confirmed request SEQ = 0
								dnp.CreateDNPHeader(TransmitMessageIndex.User, RESETLINK, mr.Destination, mr.Source);
								dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
								OutstationDevice[Index].FCBToSend = 0;
								OutstationDevice[Index].SentResetLink = true;
							}
							else
							{
								dnp.CreateDNPHeader(TransmitMessageIndex.User, ACK, mr.Destination, mr.Source);
								dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
								OutstationDevice[Index].ExpectedFCB ^= (int)DataLinkControls.FCB;
								RequestUserData(ref mr, Index);
							}
						}
						else
						{
							dnp.CreateDNPHeader(TransmitMessageIndex.User, ACK, mr.Destination, mr.Source);
							dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
						}
					}
					else
					{
						dnp.CreateDNPHeader(TransmitMessageIndex.User, NACK, mr.Destination, mr.Source);
						dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
					}
					break;

				// Drops anything queued, then resets the link and restarts the outgoing FCB at 0,
				// unless the forced error option suppresses the reset.
				case NACK:
					dnp.ClearTransmitQueue();
					if (ForcedError(NoResetLinkAfterNACKAlways, NoResetLinkAfterNACKOnce, NoResetLinkAfterNACKOccasionally, NoResetLinkAfterNACKNever))
					{
						break;
					}
					dnp.CreateDNPHeader(TransmitMessageIndex.User, RESETLINK, mr.Destination, mr.Source);
					dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
					OutstationDevice[Index].FCBToSend = 0;

					break;

				// Toggles the outgoing FCB on each ACK, then serves a request that was waiting for
				// this ACK.
				case ACK:					// data link ack ... ignore
					OutstationDevice[Index].FCBToSend ^= (int)DataLinkControls.FCB;	// Non-standard
					if (OutstationDevice[Index].GotADeferredReadRequest)
					{
						processDeferredRead(Index);
					}
					break;

				// In confirmed mode, the first user data request is stored and a reset link is
				// sent instead. The request is answered from processDeferredRead once the master
				// ACKs or an unsolicited retry fires.
				case USERDATA:
					if ((ConfirmedUserData.Checked) && (!OutstationDevice[Index].SentResetLink))						
					{	// need to reset the sequence number before confirming so next confirmed request SEQ = 0
						SaveDeferredReadInformation(Index, ref mr);
						dnp.CreateDNPHeader(TransmitMessageIndex.User, RESETLINK, mr.Destination, mr.Source);
						dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
						OutstationDevice[Index].FCBToSend = 0;
						OutstationDevice[Index].SentResetLink = true;
					}
					else
					{
						RequestUserData(ref mr, Index);
					}
					break;
			}
			OutstationDevice[Index].ProcessingSolicitedRequest = false;
		}

		/// <summary>
		/// Adds count rows of one point type, each tagged with the current outstation address and
		/// its index x within that type. A count of 0 or less adds nothing.
		/// </summary>
		private void configurePoints(int count, OutstationSimulationPointTypes pt)
		{
			int rowInsertIndex;
			int x;
			int adrs = ConvertTextToInt32(OutstationDNPAdrs.Text);

			for (x = 0; x < count; x++)
			{
				rowInsertIndex = RTUSimulation.Rows.Add();
				InitRTURow(rowInsertIndex, pt, adrs, x);
			}
		}

		/// <summary>
		/// Applies the value only to analog points, overwriting any per-point deadband they had.
		/// </summary>
		private void PropagateNewDeadband(int val)
		{
			int Index;

			for (Index = 0; Index < PointCount; Index++)
			{
				if(PointInfo[Index].pointType == OutstationSimulationPointTypes.OutSimAnalog)
				{
					PointInfo[Index].Deadband = val;
				}
			}
		}

		/// <summary>
		/// Clamps the entered application fragment size to the range 256 through the maximum, then
		/// writes the clamped value back into the box. For example, 100 becomes 256.
		/// </summary>
		private void ApplSizeLeave(object sender, System.EventArgs e)
		{
			int tmpVal = ConvertTextToInt32(ApplSizeText.Text);
			if(tmpVal < 256)
			{
				tmpVal = 256;
			}
			else if(tmpVal > (int)ApplicationFragments_enum.MaxApplFragmentSize)
			{
				tmpVal = (int)ApplicationFragments_enum.MaxApplFragmentSize;
			}
			dnp.MaximumApplicationSize = tmpVal;
			ApplSizeText.Text = tmpVal.ToString();
		}

		private void AnalogDeadbandText_TextChanged(object sender, System.EventArgs e)
		{
			// Takes effect at once for every analog point.
			AnalogDeadband = ConvertTextToInt32(AnalogDeadbandText.Text);
			PropagateNewDeadband(AnalogDeadband);
		}

		private void CounterDeadbandText_TextChanged(object sender, System.EventArgs e)
		{
			// A single value shared by all counters and read on each tick; 0 turns counter events
			// off.
			CounterDeadband = ConvertTextToInt32(CounterDeadbandText.Text);
		}

		/// <summary>
		/// Shows a modal dialog seeded from the ref arguments and writes the edited values back
		/// into them whether the user pressed OK or Cancel. The caller decides from the returned
		/// DialogResult whether to use them.
		/// </summary>
		public System.Windows.Forms.DialogResult GetAddressAndPointCounts(ref string OutAdrs, ref int BinaryCount, ref int AnalogCount, ref int CounterCount, ref int CROBCount, ref int AOutCount)
		{
			System.Windows.Forms.Form Form = new System.Windows.Forms.Form();
			System.Windows.Forms.Label TextLabel1 = new System.Windows.Forms.Label();
			System.Windows.Forms.TextBox AdrsTextBox = new System.Windows.Forms.TextBox();
			System.Windows.Forms.Button SampleOk = new System.Windows.Forms.Button();
			System.Windows.Forms.Button SampleCancel = new System.Windows.Forms.Button();
			System.Windows.Forms.Label TextLabel2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label TextLabel3 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label TextLabel4 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label TextLabel5 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label TextLabel6 = new System.Windows.Forms.Label();
			System.Windows.Forms.TextBox AnalogTextBox = new System.Windows.Forms.TextBox();
			System.Windows.Forms.TextBox BinaryTextBox = new System.Windows.Forms.TextBox();
			System.Windows.Forms.TextBox CounterTextBox = new System.Windows.Forms.TextBox();
			System.Windows.Forms.TextBox CROBTextBox = new System.Windows.Forms.TextBox();
			System.Windows.Forms.TextBox AOutTextBox = new System.Windows.Forms.TextBox();

			TextLabel2.Text = "Number of Analog Inputs";
			TextLabel3.Text = "Number of Binary Inputs";
			TextLabel4.Text = "Number of Counter Inputs";
			TextLabel5.Text = "Number of Binary Outputs";
			TextLabel6.Text = "Number of Analog Outputs";

			AnalogTextBox.Text = AnalogCount.ToString();
			BinaryTextBox.Text = BinaryCount.ToString();
			CounterTextBox.Text = CounterCount.ToString();
			CROBTextBox.Text = CROBCount.ToString();
			AOutTextBox.Text = AOutCount.ToString();

			Form.Text = "Sample Outstation";
			TextLabel1.Text = "DNP3 Address of Outstation";
			AdrsTextBox.Text = OutAdrs;
			SampleOk.Text = "OK";
			SampleCancel.Text = "Cancel";

			//set dialogue box results directly from button inputs
			SampleOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			SampleCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

			TextLabel1.SetBounds(55, 22, 140, 20);
			AdrsTextBox.SetBounds(200, 20, 75, 20);

			TextLabel3.SetBounds(15, 62, 140, 20);
			TextLabel4.SetBounds(15, 92, 140, 20);
			TextLabel2.SetBounds(15, 122, 140, 20);
			TextLabel5.SetBounds(260, 62, 142, 20);
			TextLabel6.SetBounds(260, 92, 142, 20);

			BinaryTextBox.SetBounds(160, 60, 75, 20);
			CounterTextBox.SetBounds(160, 90, 75, 20);
			AnalogTextBox.SetBounds(160, 120, 75, 20);
			CROBTextBox.SetBounds(405, 60, 75, 20);
			AOutTextBox.SetBounds(405, 90, 75, 20);

			SampleOk.SetBounds(155, 180, 75, 23);
			SampleCancel.SetBounds(265, 180, 75, 23);

			SampleOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			SampleCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

			Form.ClientSize = new System.Drawing.Size(500, 225);
			Form.Controls.AddRange(new System.Windows.Forms.Control[] { TextLabel1, AdrsTextBox, SampleOk, SampleCancel, TextLabel3, TextLabel2, TextLabel4, TextLabel5, TextLabel6, BinaryTextBox, AnalogTextBox, CounterTextBox, CROBTextBox, AOutTextBox });

			Form.FormBorderStyle = FormBorderStyle.FixedDialog;
			Form.StartPosition = FormStartPosition.CenterParent;
			Form.MinimizeBox = false;
			Form.MaximizeBox = false;
			Form.AcceptButton = SampleOk;
			Form.CancelButton = SampleCancel;

			System.Windows.Forms.DialogResult DialogBoxResult = Form.ShowDialog();
			// The text boxes are read after the dialog closes but before Dispose, while the
			// controls still exist.
			OutAdrs = AdrsTextBox.Text;
			BinaryCount = ConvertTextToInt32(BinaryTextBox.Text);
			AnalogCount = ConvertTextToInt32(AnalogTextBox.Text);
			CounterCount = ConvertTextToInt32(CounterTextBox.Text);
			CROBCount = ConvertTextToInt32(CROBTextBox.Text);
			AOutCount = ConvertTextToInt32(AOutTextBox.Text);
			Form.Dispose();

			return DialogBoxResult;
		}

		private void Config_Sample_Outstation_click(object Sender, System.EventArgs e)
		{
			string outAddrs = "1";
			int BinaryInputCount = 8;
			int AnalogsCount = 8;
			int Counters = 8;
			int CROBs = 2;
			int AnalogOutputs = 2;
			int x;

			// Configuration is refused while communication is running, because rows are removed
			// and added below.
			if (dnp.operationalMode != onlineMode.Inactive_mode)
			{
				MessageBox.Show("Must stop communication in order to create a new configuration");
				return;
			}

			if (GetAddressAndPointCounts(ref outAddrs, ref BinaryInputCount, ref AnalogsCount, ref Counters, ref CROBs, ref AnalogOutputs) == System.Windows.Forms.DialogResult.OK)
			{
				OutstationDNPAdrs.Text = outAddrs;

				// remove any existing sample outstation simulated points with this address
				for (x = 0; x < RTUSimulation.Rows.Count; x++)
				{
					if (RTUSimulation[addressColumnIndex, x].Value == null)
					{
						break;
					}
					if (RTUSimulation[addressColumnIndex, x].Value.ToString() == outAddrs)
					{
						RTUSimulation.Rows.RemoveAt(x);
						x--;
					}
				}
			
				// Rows are added in the order binary, analog, counter, binary output, analog
				// output, each type indexed from 0.
				configurePoints(BinaryInputCount, OutstationSimulationPointTypes.OutSimBinary);
				configurePoints(AnalogsCount, OutstationSimulationPointTypes.OutSimAnalog);
				configurePoints(Counters, OutstationSimulationPointTypes.OutSimCounter);
				configurePoints(CROBs, OutstationSimulationPointTypes.OutSimCROB);
				configurePoints(AnalogOutputs, OutstationSimulationPointTypes.OutSimAnalogOutput);
				
				AlignRTUTableToDataGrid();
				ShowOutstationForm(true);
			}
		}

		// resize columns so that they fill up the table 
		public void SetRTUSimulationColumnWidth()
		{
			// Shares any width beyond the columns' minimums equally among them. For example, an
			// available width of 687 with minimums totalling 600 over 5 columns gives each column
			// 17 extra, for a total of 685; the remaining 2 go to the point-type column so the sum
			// matches exactly.
			int ActualTableClientWidth = OutstationForm.ClientRectangle.Width - OutstationForm.AutoScrollMargin.Width - 13; // 13 is the width of the scroll bar

			int totalWidth = 0;
			int minWidthBeforeExpanding = 0;
			int x = 0;
			int explandColumnWidth;

			for (x = 0; x < RTUSimulation.Columns.Count; x++)
			{
				minWidthBeforeExpanding += RTUSimulation.Columns[x].MinimumWidth;
			}

			// When even the minimum widths do not fit, the widths are left unchanged.
			if (ActualTableClientWidth < minWidthBeforeExpanding)
			{   // just can't make things fit
				return;
			}
			RTUSimulation.Width = ActualTableClientWidth + 10;

			explandColumnWidth = (ActualTableClientWidth - minWidthBeforeExpanding) / RTUSimulation.Columns.Count;

			for (x = 0; x < RTUSimulation.Columns.Count; x++)
			{
				RTUSimulation.Columns[x].Width = RTUSimulation.Columns[x].MinimumWidth + explandColumnWidth;
				totalWidth += RTUSimulation.Columns[x].Width;
			}
			RTUSimulation.Columns[pointTypeColumnIndex].Width += ActualTableClientWidth - totalWidth;
		}

		private void RTUSimulationDirtyEvent(object sender, System.EventArgs e)
		{
			// Commits a checkbox edit at once, so the new checked state is applied immediately
			// rather than when the cell loses focus.
			if ((RTUSimulation.CurrentCell.GetType() == typeof(System.Windows.Forms.DataGridViewCheckBoxCell)) &&
				(RTUSimulation.IsCurrentCellDirty == true))
			{
				RTUSimulation.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
			}
		}


		private void SetSubsetVisibility(bool V)
		{
			AnalogEventEnabled.Visible = V;
			CounterEventEnabled.Visible = V;
			FrozenEventEnabled.Visible = V;
			BinaryEventEnabled.Visible = V;
			FrozenInClass0.Visible = V;
		}

		/// <summary>
		/// Forces the analog options to a subset-compliant state: a float selection switches to
		/// 16-bit analog, and frozen counters cannot be in class 0 together with counters. It also
		/// makes the unsolicited option visible again.
		/// </summary>
		private void subsetCompliant()
		{
			if(OutstationAnalogFloat.Checked)
			{
				OutstationAnalog16Bit.Checked = true;
			}
			if(FrozenInClass0.Checked && CounterInClass0.Checked)
			{
				FrozenInClass0.Checked = false;
			}
			Unsolicited.Visible = true;
		}


		private void ss1CheckChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged also fires when the option is unchecked, so only the newly checked
			// option acts.
			if(!ss1.Checked)
			{
				return;
			}
			
			SetSubsetVisibility(true);
			FrozenEventEnabled.Visible = false;
			AnalogEventsWithTime.Visible = false;
			FrozenInClass0.Visible = false;
			subsetCompliant();
		}
		
		private void ss2CheckChanged(object sender, System.EventArgs e)
		{
			if(!ss2.Checked)
			{
				return;
			}
			
			// Subset level 2 differs from level 1 in leaving FrozenInClass0 visible.
			SetSubsetVisibility(true);
			FrozenEventEnabled.Visible = false;
			AnalogEventsWithTime.Visible = false;
			subsetCompliant();
		}
		
		private void ss3CheckChanged(object sender, System.EventArgs e)
		{
			if(!ss3.Checked)
			{
				return;
			}
			
			// Subset level 3 also shows the frozen-event option, hiding only analog events with
			// time.
			SetSubsetVisibility(true);
			AnalogEventsWithTime.Visible = false;
			subsetCompliant();
		}

		private void ssnoneCheckChanged(object sender, System.EventArgs e)
		{
			if(!ssnone.Checked)
			{
				return;
			}

			// No-subset shows every option including analog events with time. It does not call
			// subsetCompliant, so the unsolicited option's visibility is left as it was.
			SetSubsetVisibility(true);
			AnalogEventsWithTime.Visible = true;
		}

		private void ssframeCheckChanged(object sender, System.EventArgs e)
		{
			if(!ssframe.Checked)
			{
				return;
			}
			// The unsolicited option is hidden after subsetCompliant has made it visible, so this
			// order must be kept.
			SetSubsetVisibility(false);
			AnalogEventsWithTime.Visible = false;
			subsetCompliant();
			Unsolicited.Visible = false;
			FrozenInClass0.Visible = false;
		}

		/// <summary>
		/// Opens a chooser for event class 0 to 3 when the text box is clicked. The box's text must
		/// parse to 0 through 3, or preselecting rb[index] throws. OK writes the chosen digit back
		/// into the box; Cancel leaves the text unchanged.
		/// </summary>
		private void ChangeObjectClass_Click(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TextBox inputText = sender as TextBox;
			int index = ConvertTextToInt32(inputText.Text);
			int x;
			System.Windows.Forms.RadioButton[] rb = new System.Windows.Forms.RadioButton[4];

			Form dialogueBox = new System.Windows.Forms.Form();
			Button ok = new Button();
			Button cancel = new Button();

			dialogueBox.Text = "Event Class";

			for (x = 0; x < 4; x++)
			{
				rb[x] = new System.Windows.Forms.RadioButton();
				rb[x].Text = x.ToString();
				rb[x].Location = new System.Drawing.Point(10, (10 + 25 * x));
				rb[x].AutoSize = true;
				dialogueBox.Controls.Add(rb[x]);
			}
			rb[index].Checked = true;

			ok.Text = "OK";
			cancel.Text = "Cancel";

			ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

			dialogueBox.Controls.AddRange(new System.Windows.Forms.Control[] { ok, cancel });
			dialogueBox.Size = new System.Drawing.Size(200, 160);

			ok.SetBounds(75, 20, 75, 23);
			cancel.SetBounds(75, 70, 75, 23);

			dialogueBox.ClientSize = new System.Drawing.Size(200, 125);

			dialogueBox.FormBorderStyle = FormBorderStyle.FixedDialog;
			dialogueBox.StartPosition = FormStartPosition.CenterParent;
			dialogueBox.MinimizeBox = false;
			dialogueBox.MaximizeBox = false;
			dialogueBox.AcceptButton = ok;
			dialogueBox.CancelButton = cancel;

			if (dialogueBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				for (x = 0; x < 4; x++)
				{
					if (rb[x].Checked)
					{
						inputText.Text = x.ToString();
					}
				}
			}
			dialogueBox.Dispose();
		}

		/// <summary>
		/// Searches the unicast addresses of every network interface for one whose text exactly
		/// matches the argument. It returns the parsed address, or null if no interface has it.
		/// </summary>
		private IPAddress GetIPAddressStructureForIp4(string IPv4AddressString)
		{
			int f;
			IPAddress result;
			NetworkInterface[] netInterfaces = NetworkInterface.GetAllNetworkInterfaces();
			NetworkInterface n0 = netInterfaces[0];

			for (f = 0; f < netInterfaces.Length; f++)
			{

				UnicastIPAddressInformationCollection addrRaw = netInterfaces[f].GetIPProperties().UnicastAddresses;
				foreach (UnicastIPAddressInformation j in addrRaw)
				{
					if (j.Address.ToString() != IPv4AddressString)
						continue;
					if (IPAddress.TryParse(IPv4AddressString, out result))
					{
						return result;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Holds the address from getLocalIpAddress, which is listed first in the adapter combo box
		/// and skipped when the interfaces are scanned, so it appears only once.
		/// </summary>
		private string DNSAdapter;

		/// <summary>
		/// Rebuilds the list with the local address first and selected, followed by every other
		/// IPv4 unicast address on every interface. Loopback and the duplicate first entry are left
		/// out.
		/// </summary>
		private void FillAdapterComboBox(ref System.Windows.Forms.ComboBox AdapterComboBox)
		{
			AdapterComboBox.Items.Clear();
			AdapterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

			// The first item in the combo box list is the address that the DNS service is currently using
			DNSAdapter = getLocalIpAddress();
			AdapterComboBox.Items.Add(DNSAdapter);
			AdapterComboBox.SelectedItem = DNSAdapter;

			int f;
			IPAddress TmpAdrs;
			string TmpAdrsStr;
			NetworkInterface[] netInterfaces = NetworkInterface.GetAllNetworkInterfaces();
			NetworkInterface n0 = netInterfaces[0];

			for (f = 0; f < netInterfaces.Length; f++)
			{
				UnicastIPAddressInformationCollection addrRaw = netInterfaces[f].GetIPProperties().UnicastAddresses;

				// Look for actual IP address entries returned by the OS
				foreach (UnicastIPAddressInformation j in addrRaw)
				{
					TmpAdrsStr = j.Address.ToString();
					if (!IPAddress.TryParse(TmpAdrsStr, out TmpAdrs))
					{
						continue;
					}

					if (TmpAdrs.AddressFamily != AddressFamily.InterNetwork)
					{
						continue; // don't treat IP6 addresses right now, so don't put them into the list
					}

					if (TmpAdrsStr == "127.0.0.1")
					{
						continue; // Don't put the "loop back" address in the list
					}

					if (TmpAdrsStr == DNSAdapter)
					{
						continue; // Don't put a second copy of the DNS Adapter in the list
					}

					AdapterComboBox.Items.Add(TmpAdrsStr);

				}
			}
		}

        private void ThisFormIsClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
