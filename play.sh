#!/bin/bash
# Starts the game: builds it (and the game-server stand-in) if needed, starts the server in the background on free local
# ports, runs the player on 002_Assets/Scenes.txt with the commands typed on stdin, and stops the server at the end.
#   ./play.sh                  a new device (its state and server.log in ./PlayerPrefs; delete it to start afresh)
#   KNOWN=Tester ./play.sh     the server already knows this device: an account "Tester", past the tutorial
#   MAINTENANCE=1 ./play.sh    the server is under maintenance
cd "$(dirname "$0")"
dotnet build 002_Assets/Game.csproj -v q -nologo | grep -E ' error ' | sort -u >&2
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo | grep -E ' error ' | sort -u >&2
freeport() { local p=$1; while (exec 3<>/dev/tcp/127.0.0.1/$p) 2>/dev/null; do p=$((p + 1)); done; echo $p; }
port=$(freeport 5080); chat=$(freeport $((port + 1)))
mkdir -p PlayerPrefs
[ -n "$KNOWN" ] && export GAME_SERVER_SEED_DEVICE=$(printf %s "$(hostname)" | sha1sum | cut -c1-40) GAME_SERVER_SEED_NICKNAME=$KNOWN
GAME_SERVER_MAINTENANCE=${MAINTENANCE:-0} CHAT_SERVER_PORT=$chat mono stubs/GameServer/bin/Debug/GameServer.exe $port > PlayerPrefs/server.log 2>&1 < /dev/null &
server=$!
trap 'kill $server' EXIT
sleep 1
UNITY_HOST_REDIRECT=127.0.0.1:$port UNITY_PLAYERPREFS_DIR=$PWD/PlayerPrefs/prefs \
	mono --debug 002_Assets/bin/Debug/UnityEngine.exe 002_Assets/bin/Debug/Scenes.txt
