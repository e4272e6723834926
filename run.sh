#!/usr/bin/env bash
# Starts the game server stand-in with the sample replies, then the player (the start); type the
# player's commands. Options go to the player: --country NAME, --channel NAME.
set -e
cd "$(dirname "$0")"
dotnet build Oblefen.sln -nologo -v q -clp:ErrorsOnly >&2
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll stubs/GameServer/sample-replies.json &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
dotnet stubs/Player/bin/Debug/net10.0/Player.dll "$@"
